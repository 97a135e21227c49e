using System;
using StatFiWinCore.Table;

namespace StatFiWinCore
{
    /// <summary>The product's editions.</summary>
    public enum AppSKU
    {
        StatFi,
        BioStat
    }

    public enum StatFiCoreSeriesClassExtended
    {
        None,
        Bar,
        LinesNoMarkers,
        Points,
        SmoothLines,
        Stairs,
        Lines
    }

    public enum StatFiCoreSeriesClassBase
    {
    }

    public class EventArgsBool : EventArgs
    {
        public EventArgsBool(bool value)
        {
            Value = value;
        }

        public bool Value { get; private set; }
    }

    /// <summary>
    /// The host application as the core sees it; the add-in implements it over Excel.
    /// </summary>
    public abstract class StatPlusApplication
    {
        /// <summary>Raised when the Recent list (Value false) or the Favourites list (Value true) changed.</summary>
        public event EventHandler<EventArgsBool> OnUpdateRecentNeeded;

        public abstract Worksheet ActiveSheet { get; }

        public void UpdateRecent(bool isFavorite)
        {
            var handler = OnUpdateRecentNeeded;
            if (handler != null)
                handler(this, new EventArgsBool(isFavorite));
        }
    }

    public static class StatPlusApp
    {
        /// <summary>Set by the add-in when it starts.</summary>
        public static StatPlusApplication Application;

        /// <summary>The licensed edition; no setting changes it.</summary>
        public static AppSKU appSKU = AppSKU.StatFi;

        public static AppSKU appVerSKU = AppSKU.StatFi;
    }
}
