using UnityEngine;
using Xunit;

public class AnywhereTests
{
    [Fact]
    public void EventListenersRunOnTriggerAndStopAfterRemove()
    {
        Play.Start("menu");
        int calls = 0;
        UnityEngine.Events.UnityAction listener = () => calls++;
        LANRIDOREventManager.AddEventListener(LANRIDOREvent.BUY, listener);
        LANRIDOREventManager.TriggerEvent(LANRIDOREvent.BUY);
        LANRIDOREventManager.TriggerEvent(LANRIDOREvent.NO_MONEY);
        Assert.Equal(1, calls);
        LANRIDOREventManager.RemoveEventListener(LANRIDOREvent.BUY, listener);
        LANRIDOREventManager.TriggerEvent(LANRIDOREvent.BUY);
        Assert.Equal(1, calls);
    }
}
