/*
 * Internal exception that keeps the feature key, its configured attributes and the underlying
 * exception as properties; it passes no message or inner exception to the base Exception.
 */
using System;
using UiPath.ActionCenterService.Core.Dto;

namespace UiPath.ActionCenterService.Application.Exceptions
{
    internal class FeatureFlagException : Exception {
        public string Key { get; }        
        public FeatureAttributesDto FeatureAttributes { get; }
        public Exception Ex { get; }

        public FeatureFlagException(string key, FeatureAttributesDto featureAttributes, Exception ex) {
            Key = key;
            FeatureAttributes = featureAttributes;
            Ex = ex;
        }
    }
}
