namespace CallaLio.Models
{
    public delegate void NotifyChildDelegate(dynamic tableData);
}
