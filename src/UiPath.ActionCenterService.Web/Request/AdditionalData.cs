/*
 * Holds two request strings, Module and SubModule, which stay null unless set.
 */
using System.Text.Json;

namespace UiPath.ActionCenterService.Web.Request
{
    public class AdditionalData
    {
        public string Module {get;set;}
        public string SubModule {get;set;}
    }
}
