#pragma warning disable 1591
namespace Infrastructure.Devices.Printer.LinkOS {
    
    
    /// <summary>
    ///  Fallback resource class. This will be replaced by an identically named class in the app project.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public partial class Resource {
        
        static Resource() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
        
        public Resource() {
        }
        
        public partial class String {
            
            // aapt resource value: 0x7f020000
            public static int library_name = 2130837504;
            
            private String() {
            }
        }
        
        public partial class Attribute {
            
            private Attribute() {
            }
        }
    }
}
#pragma warning restore 1591
