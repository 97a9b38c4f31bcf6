using RalriBex.UtilityClasses;

namespace RalriBex.Views.GameTables
{
    public partial class GameTable
    {
        /// <summary>The lobby hands each chosen row on through ModCommon.ImplemultiTable, once per process.</summary>
        static GameTable()
        {
            ModCommon.ImplemultiTable.UpdateMultiTable += OpenTable;
        }
    }
}
