namespace CallaLio.Models
{
    /// <summary>
    /// A table for the game tab to open: a CreateRummyTable, or another game's table data.
    /// </summary>
    public delegate void NotifyMultiTableDelegate(dynamic tableData);
}
