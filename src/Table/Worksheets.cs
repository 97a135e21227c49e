/*
 * Exposes an Excel Sheets collection as IWorksheets, wrapping each sheet in ExcelWorksheet. Only
 * the name indexer caches wrappers; Add and enumeration create new ones on each call.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Excel;
using StatFiWinCore;
using StatFiWinCore.Table;
using Worksheet = StatFiWinCore.Table.Worksheet;

namespace SolsaVel.Table
{
  public class Worksheets : IWorksheets
  {
    private readonly Sheets _worksheets;
    private readonly Dictionary<string, Worksheet> _worksheetsDict;

    public Worksheet this[string name]
    {
      get
      {
        Worksheet ws;
        // Wrappers are cached by name and the cache is never cleared, so repeated lookups return
        // the same object.
        if (_worksheetsDict.TryGetValue(name, out ws))
          return ws;
          
        ws = new ExcelWorksheet(_worksheets[name]);
        _worksheetsDict.Add(name, ws);
        return ws;
      }
    }

    public int Count
    {
      get { return _worksheets.Count; }
    }

    public Worksheet Add()
    {
      // The last sheet is passed as the After argument, so the new sheet is appended; its wrapper
      // is not cached.
      return new ExcelWorksheet(_worksheets.Add(Missing.Value, _worksheets[_worksheets.Count], Missing.Value, Missing.Value));
    }

    public Worksheets(Sheets worksheets)
    {
      _worksheets = worksheets;
      _worksheetsDict = new Dictionary<string, Worksheet>();
    }

    public IEnumerator<Worksheet> GetEnumerator()
    {
      // Enumeration stops at the first null item.
      var items = _worksheets.Cast<Microsoft.Office.Interop.Excel.Worksheet>().
        TakeWhile(o => o != null).
        Select(o => new ExcelWorksheet(o));

      return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
