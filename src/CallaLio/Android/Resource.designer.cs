#pragma warning disable 1591

namespace CallaLio.Android {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "12.2.0.3")]
    public partial class Resource {
        [global::System.Runtime.InteropServices.GuidAttribute("25204C00-AF93-4D61-96CE-18199A06CCFF")]
        public partial class Attribute {
            static Attribute() {
            }
            private Attribute() {
            }
        }
    }
}
#pragma warning restore 1591
