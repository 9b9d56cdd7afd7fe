/*
 * Tests GlobalEventManager through listeners that each sit on their own GameObject with a
 * GlobalEventDebugger. Callbacks only count calls, so each test steps events and frames and checks
 * the counts. They pin down these rules: plain removal takes effect a frame later and the
 * OnDestroy variant at once. A component keeps its first callback. Inactive and destroyed owners
 * are skipped. A listener added during a dispatch is not reached in that same dispatch.
 */
using UnityEngine;
using Xunit;

public class GlobalEventTests : SceneTest
{
    /// <summary>
    /// The component returned is the owner that AddListener and the removal calls are keyed on.
    /// </summary>
    static Component Listener(string name) { return Obj(name).AddComponent<GlobalEventDebugger>(); }

    [Fact]
    public void Dispatch_CallsListener_RemoveIsDeferredOneFrame_RemoveOnDestroyIsImmediate()
    {
        Component a = Listener("a"), b = Listener("b");
        int calledA = 0, calledB = 0;
        GlobalEventManager.AddListener("HIT", () => calledA++, a);
        GlobalEventManager.AddListener("HIT", () => calledB++, b);
        GlobalEventManager.DispatchGlobalEvent("HIT");
        Assert.Equal((1, 1), (calledA, calledB));

        // Plain removal is deferred, so a is still called on this dispatch (2), while b is dropped
        // at once and stays at 1; after one EngineHost.Step a stops as well.
        GlobalEventManager.RemoveListener("HIT", null, a);
        GlobalEventManager.RemoveListenerOnDestroy("HIT", null, b);
        GlobalEventManager.DispatchGlobalEvent("HIT");
        Assert.Equal((2, 1), (calledA, calledB));
        EngineHost.Step();
        GlobalEventManager.DispatchGlobalEvent("HIT");
        Assert.Equal((2, 1), (calledA, calledB));

        // The component answers this message by writing text that begins with the message name and
        // a colon, which Captured returns.
        Assert.Contains("OnGlobalEvent1 : ", Captured(() => a.SendMessage("OnGlobalEvent1")));
    }

    [Fact]
    public void Listeners_OnePerComponent_InactiveSkipped_DestroyedFreed_RemoveAll()
    {
        Component a = Listener("a"), b = Listener("b"), c = Listener("c");
        int calledA = 0, calledB = 0, calledC = 0;
        GlobalEventManager.AddListener("GO", () => calledA++, a);
        // A second callback for the same component is ignored: a rises to 1, not 101.
        GlobalEventManager.AddListener("GO", () => calledA += 100, a);
        GlobalEventManager.AddListener("GO", () => calledB++, b);
        GlobalEventManager.AddListener("GO", () => calledC++, c);
        // b's object is inactive and c's is destroyed, so only a is called on the next dispatch.
        b.gameObject.SetActive(false);
        Object.Destroy(c.gameObject);
        GlobalEventManager.DispatchGlobalEvent("GO", a);
        Assert.Equal((1, 0, 0), (calledA, calledB, calledC));

        b.gameObject.SetActive(true);
        GlobalEventManager.DispatchGlobalEvent("GO");
        Assert.Equal((2, 1, 0), (calledA, calledB, calledC));

        GlobalEventManager.RemoveAllListener();
        GlobalEventManager.DispatchGlobalEvent("GO");
        Assert.Equal((2, 1), (calledA, calledB));
    }

    [Fact]
    public void RemoveThenAddInOneFrame_KeepsListening_CallbackAddingAListener_DoesNotStopDispatch()
    {
        Component a = Listener("a"), b = Listener("b"), c = Listener("c");
        int calledA = 0, calledB = 0, calledC = 0;
        GlobalEventManager.AddListener("GO", () => calledA++, a);
        // Removing and adding again within one frame leaves a listening, and with the new
        // callback: the deferred removal does not drop it, so the count is 10, not 1 or 11.
        GlobalEventManager.RemoveListener("GO", null, a);
        GlobalEventManager.AddListener("GO", () => calledA += 10, a);
        EngineHost.Steps(2);
        GlobalEventManager.DispatchGlobalEvent("GO");
        Assert.Equal(10, calledA);

        // First dispatch: a's callback adds c and b reaches 1, but c is not called. Second
        // dispatch: a's second add for c is ignored, b reaches 2 and c reaches 1.
        GlobalEventManager.AddListener("NEW", () => GlobalEventManager.AddListener("NEW", () => calledC++, c), a);
        GlobalEventManager.AddListener("NEW", () => calledB++, b);
        GlobalEventManager.DispatchGlobalEvent("NEW");
        GlobalEventManager.DispatchGlobalEvent("NEW");
        Assert.Equal((2, 1), (calledB, calledC));
    }
}
