#pragma warning disable 1591

namespace garbeRex.Thyroid.Droid {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource {
		
		public partial class Style {
			
			/// <summary>
			/// Static constructor runs once, before the first access to any Style member, so IDs
			/// are refreshed before use.
			/// </summary>
			static Style () {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
			
			/// <summary>
			/// Private constructor keeps this a holder of static IDs only; instances cannot be
			/// created.
			/// </summary>
			private Style () {
			}
		}
	}
}
#pragma warning restore 1591
