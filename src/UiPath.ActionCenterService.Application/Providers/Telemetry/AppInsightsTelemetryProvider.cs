/*
 * Sends telemetry events to Application Insights. Each event's context object is turned into the
 * string property bag that TrackEvent takes by reading its public instance properties through
 * reflection. The generic path converts every value with ToString, and the Du path serializes
 * non-primitive values to JSON. A static helper builds a named event for any ITelemetryProvider.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility.Implementation;
using Newtonsoft.Json;
using UiPath.ActionCenterService.Application.Providers.Telemetry.Interfaces;
using UiPath.ActionCenterService.Core.Dto;
using UiPath.ActionCenterService.Core.Dto.DU;

namespace UiPath.ActionCenterService.Application.Providers.Telemetry
{
    public class AppInsightsTelemetryProvider : ITelemetryProvider
    {
        private readonly TelemetryClient _telemetryClient;

        public AppInsightsTelemetryProvider(TelemetryClient telemetryClient)
        {
            _telemetryClient = telemetryClient;
        }

        public void TrackEvent(TelemetryEventDto telemetryEventDto)
        {
            // Property names become keys and null values stay null; a nested object yields its
            // ToString, which is its type name unless the type overrides it.
            var propertiesDict = telemetryEventDto.TelemetryEventContext.GetType()
            .GetProperties(BindingFlags.Public | BindingFlags.Instance).ToDictionary(prop => prop.Name, prop => prop.GetValue(telemetryEventDto.TelemetryEventContext, null)?.ToString());

            _telemetryClient.TrackEvent(telemetryEventDto.EventName, propertiesDict);
        }

        public void TrackDuEvent(DuTelemetryEventDto telemetryEventDto)
        {
            var propertiesDict = telemetryEventDto.DuTelemetryEventContext.GetType()
           .GetProperties(BindingFlags.Public | BindingFlags.Instance).ToDictionary(prop => prop.Name, prop =>
           {
               var propValue = prop.GetValue(telemetryEventDto.DuTelemetryEventContext, null);
               if (propValue == null) {
                   return null;
               }
               // Primitives such as int, bool and double, and strings, use ToString. Anything
               // else, such as a decimal, a list or a nested DTO, becomes JSON text, so an int
               // array {1, 2} is stored as "[1,2]".
               if (propValue.GetType().IsPrimitive || propValue.GetType().FullName == "System.String") {
                   return propValue.ToString();
               }
               return JsonConvert.SerializeObject(propValue);
           });

            _telemetryClient.TrackEvent(telemetryEventDto.EventName, propertiesDict);
        }

        /// <summary>
        /// Supplies an empty context when none is given, so the reflection in TrackEvent always has
        /// an object to read.
        /// </summary>
        public static void TrackEvent(string eventName, ITelemetryProvider telemetryProvider,
            TelemetryEventContextDto telemetryEventContext = null)
        {
            var telemetryEvent = new TelemetryEventDto {
                EventName = eventName,
                TelemetryEventContext = telemetryEventContext ?? new TelemetryEventContextDto()
            };
            telemetryProvider.TrackEvent(telemetryEvent);
        }
    }
}
