// Stand-in for the host application's plug-in contract (PPL_Lib): the interface every plug-in implements and
// the plug-in kinds the parts name. Written from how the parts call it; not the host's own code.
using System.Windows.Forms;

namespace PPL_Lib
{
    public enum PLUGIN_TYPE
    {
        COMMAND,
        DATA_PROVIDER,
        ExportInGroundLineView,
        FORM,
        IMPORT_POLE,
        MENU_ITEM,
        Menu,
        PLUGIN_FORM,
        PLUGIN_NORMAL,
        PLUGIN_TOOL,
        Plugin,
        TOOLS,
        Tool,
        VIRTUAL,
        WEATHERLOADCALCTYPE
    }

    public interface PPLPluginInterface
    {
        PLUGIN_TYPE Type { get; }
        string Name { get; }
        string Description { get; }
        void AddForm(PPLMain pPPLMain);
        void AddToMenu(PPLMain pPPLMain, ToolStrip pToolStrip);
        PPLClearance.ClearanceSagProvider GetClearanceSagProvider(PPLMain pMain);
    }

    public static partial class PPLMessageBox
    {
        public static DialogResult Show(System.Exception pException, string pCaption)
        {
            return MessageBox.Show(pException.Message, pCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
