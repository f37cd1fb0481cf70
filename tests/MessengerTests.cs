/*
 * Checks the rules of the static Messenger types through three handlers that log into the shared
 * calls list. A broadcast of an event nobody listens to must throw unless DONT_REQUIRE_LISTENER is
 * passed. Handlers run in the order they were added, and a handler is reached only by broadcasts
 * of its own parameter shape. A Func listener's return value goes to the callback given with the
 * broadcast. Listeners live on static types, so each test removes what it added and leaves its
 * event name free.
 */
using System;
using System.Collections.Generic;
using Xunit;

// The rules of the messenger that every game event goes through.
public class MessengerTests
{
    /// <summary>
    /// xUnit builds a new instance of the class for each test, so each test starts with an empty
    /// list.
    /// </summary>
    readonly List<string> calls = new List<string>();

    void First() { calls.Add("first"); }
    void Second() { calls.Add("second"); }
    void WithNumber(int number) { calls.Add("number " + number); }

    [Fact]
    public void BroadcastThatRequiresAListenerFailsNamingItsEvent()
    {
        Exception e = Assert.ThrowsAny<Exception>(() => Messenger.Broadcast("NOBODY_LISTENS"));
        Assert.Contains("NOBODY_LISTENS", e.Message);
        // The same unheard event must pass silently when the mode says no listener is required,
        // here through the two-argument shape.
        Messenger<string, int>.Broadcast("NOBODY_LISTENS", "key", 1, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    [Fact]
    public void HandlersRunInOrderAndARemovedOneIsNotCalled()
    {
        Messenger.AddListener("TEST_ORDER", First);
        Messenger.AddListener("TEST_ORDER", Second);
        Messenger.Broadcast("TEST_ORDER");
        Messenger.RemoveListener("TEST_ORDER", First);
        // After First is removed, this second broadcast reaches only Second, which gives one
        // "first" followed by two "second" entries.
        Messenger.Broadcast("TEST_ORDER");
        Messenger.RemoveListener("TEST_ORDER", Second);
        Assert.Equal(new[] { "first", "second", "second" }, calls);
        // With both handlers removed the event has no listener again, so the default broadcast
        // throws as in the first test.
        Assert.ThrowsAny<Exception>(() => Messenger.Broadcast("TEST_ORDER"));
    }

    [Fact]
    public void HandlerOfAnotherShapeIsNotReached()
    {
        Messenger<int>.AddListener("TEST_SHAPE", WithNumber);
        // Neither this string-shaped broadcast nor the parameterless one below may reach
        // WithNumber; only the int broadcast of 7 is logged.
        Messenger<string>.Broadcast("TEST_SHAPE", "text");
        Messenger.Broadcast("TEST_SHAPE");
        Messenger<int>.Broadcast("TEST_SHAPE", 7);
        Messenger<int>.RemoveListener("TEST_SHAPE", WithNumber);
        Assert.Equal(new[] { "number 7" }, calls);
    }

    [Fact]
    public void ReturnedValuesGoToTheReturnCall()
    {
        Func<int, int> twice = n => n * 2;
        Messenger<int>.AddListener("TEST_RETURN", twice);
        // twice turns 21 into 42, and the result callback logs it as "result 42".
        Messenger<int>.Broadcast<int>("TEST_RETURN", 21, result => calls.Add("result " + result));
        Messenger<int>.RemoveListener("TEST_RETURN", twice);
        Assert.Equal(new[] { "result 42" }, calls);
    }
}
