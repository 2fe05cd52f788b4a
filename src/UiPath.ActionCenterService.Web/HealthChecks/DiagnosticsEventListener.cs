/*
 * Listens to runtime event counters and keeps the latest reading of each as text. Only the
 * System.Runtime source is enabled, publishing counters every eventCounterIntervalSec seconds;
 * GetRelevantMetric reduces each EventCounters payload to a display name and value, stored in
 * CollectedData under "source - name". WaitForDataAsync lets a caller wait until some counter is
 * reported a second time, marking one full round as collected, or until a timeout.
 */
#nullable enable

using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.ActionCenterService.Web.HealthChecks;

public class DiagnosticsEventListener : EventListener
{
    /// <summary>
    /// name - value mapping
    /// </summary>
    public IDictionary<string, string> CollectedData { get; } = new ConcurrentDictionary<string, string>();

    /// <summary>
    /// Field initializers run before the EventListener base constructor, which can call
    /// OnEventSourceCreated for sources that already exist, so this list is ready for those calls.
    /// </summary>
    private readonly List<string> _allowedSources = new()
    {
        "System.Runtime"
    };

    private readonly int _eventCounterIntervalSecond = 1;
    private readonly TaskCompletionSource<bool> _haveData = new();

    public DiagnosticsEventListener(int eventCounterIntervalSec = 1)
    {
        _eventCounterIntervalSecond = eventCounterIntervalSec;
    }

    public Task WaitForDataAsync(CancellationToken cancellationToken = default)
    {
        // Completes on whichever finishes first; with an interval of 1 the fallback is 1 * 1000 +
        // 30000 = 31000 ms. Cancelling ends the delay, but WhenAny still completes without
        // throwing, so the caller continues with whatever was collected.
        return Task.WhenAny(_haveData.Task, Task.Delay(_eventCounterIntervalSecond * 1000 + 30000, cancellationToken));
    }

    protected override void OnEventSourceCreated(EventSource eventSource)
    {
        if (!_allowedSources.Contains(eventSource.Name))
        {
            return;
        }

        EnableEvents(eventSource, EventLevel.Verbose, EventKeywords.All,
            new Dictionary<string, string>()
            {
                ["EventCounterIntervalSec"] = _eventCounterIntervalSecond.ToString()
            });
    }

    protected override void OnEventWritten(EventWrittenEventArgs eventData)
    {
        if (!eventData.EventName.Equals("EventCounters"))
        {
            return;
        }

        for (int i = 0; i < eventData.Payload.Count; i++)
        {
            if (eventData.Payload[i] is not IDictionary<string, object> eventPayload)
            {
                continue;
            }

            var (name, value) = GetRelevantMetric(eventPayload);
            var measurement = eventData.EventSource.Name + " - " + name;
            // A repeated key means a second round has arrived, so the first round is complete;
            // TrySetResult ignores every later call.
            if (CollectedData.ContainsKey(measurement))
            {
                _haveData.TrySetResult(true);
            }

            CollectedData[measurement] = value;
        }
    }

    private static (string name, string value) GetRelevantMetric(IDictionary<string, object> eventPayload)
    {
        var metricName = "";
        var metricValue = "";
        if (eventPayload.TryGetValue("DisplayName", out var displayValue))
        {
            metricName = displayValue.ToString();
        }

        // Mean is present for polling counters and Increment for incrementing ones; units are
        // appended directly, so a Mean of 12.5 with units MB becomes 12.5MB.
        if (eventPayload.TryGetValue("Mean", out var value) || eventPayload.TryGetValue("Increment", out value))
        {
            metricValue = value.ToString();
            if (eventPayload.TryGetValue("DisplayUnits", out var displayUnit))
            {
                metricValue += displayUnit.ToString();
            }
        }

        return (metricName, metricValue);
    }
}
