/*
 * Read-only result of a publish options dialog: the dialog status, the DSD data and the plot
 * configuration, filled in through internal fields by code in this assembly.
 */
#nullable disable

namespace Autodesk.AutoCAD.Publishing
{
    public struct OptionsDialogResult
    {
      /// <summary>
      /// Left null in a default-constructed value.
      /// </summary>
      internal bool? m_dlgRes;
      internal Autodesk.AutoCAD.PlottingServices.DsdData m_dsdData;
      internal Autodesk.AutoCAD.PlottingServices.PlotConfig m_plotConfig;

      public bool? Status
      {
        get
        {
          return m_dlgRes;
        }
      }

      public Autodesk.AutoCAD.PlottingServices.DsdData DsdData
      {
        get
        {
          return m_dsdData;
        }
      }

      public Autodesk.AutoCAD.PlottingServices.PlotConfig PlotConfig
      {
        get
        {
          return m_plotConfig;
        }
      }
    }
}
