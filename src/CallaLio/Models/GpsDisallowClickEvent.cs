/*
 * A handler type that takes one action string and returns nothing.
 */
namespace CallaLio.Models
{
    public delegate void GpsDisallowClickEvent(string action);
}
