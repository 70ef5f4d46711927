// Stand-in for DevExpress.Data built on System.Windows.Forms (grid column value kinds).
namespace DevExpress.Data
{
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
}
