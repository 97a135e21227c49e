/*
 * Wraps the interop Styles collection as IStyles and returns a new ExcelStyle wrapper for each
 * lookup by index or name.
 */
using System;
using StatFiWinCore.Table;

namespace SolsaVel.Table
{
    public class ExcelStyles : IStyles
    {
        public readonly Microsoft.Office.Interop.Excel.Styles Styles;

        public ExcelStyles(Microsoft.Office.Interop.Excel.Styles styles)
        {
            Styles = styles;
        }

        public int Count
        {
            get
            {
                return Styles.Count;
            }
        }

        public IStyle this[int index]
        {
            get { return new ExcelStyle(Styles[index]); }
        }

        public IStyle this[string index]
        {
            get { return new ExcelStyle(Styles[index]); }
        }

        public IStyle Add(string name)
        {
            // The name is looked up first; a missing name makes the indexer throw, and the catch
            // then creates the style, so an existing style is returned instead of duplicated.
            try
            {
                return new ExcelStyle(Styles[name]);
            }
            catch
            {
                return new ExcelStyle(Styles.Add(name, Type.Missing));
            }
        }
    }
}
