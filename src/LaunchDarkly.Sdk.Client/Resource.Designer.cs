#pragma warning disable 1591

namespace LaunchDarkly.Sdk.Client {
    public class Resource : global::_Microsoft.Android.Resource.Designer.Resource
    {
        
        static Resource() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
    }
}
