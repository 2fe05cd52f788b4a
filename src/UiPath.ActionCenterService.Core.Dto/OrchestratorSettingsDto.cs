/*
 * Holds settings as separate key and value lists; nothing here keeps them non-null or equal in
 * count.
 */
using System.Collections.Generic;

namespace UiPath.ActionCenterService.Core.Dto
{
    public class OrchestratorSettingsDto
    {
        public List<string> Keys { get; set; }
        public List<string> Values { get; set; }
    }
}
