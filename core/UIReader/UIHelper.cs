using System.Drawing;

namespace StatFiWinCore.UIReader
{
    public static class UIHelper
    {
        /// <summary>
        /// The icon of that name from the embedded resources, or null where there is none. Each icon
        /// comes in one size, so size and large are not used.
        /// </summary>
        public static Image getResourceImageForCmd(string name, int size, bool large)
        {
            var stream = typeof(UIHelper).Assembly.GetManifestResourceStream("StatFiWinCore.Resources." + name + ".png");
            return stream == null ? null : Image.FromStream(stream);
        }
    }
}
