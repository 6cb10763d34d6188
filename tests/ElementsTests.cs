/*
 * Tests the Elements messaging framework, where each element owns ports addressed by URLs of the
 * form /Module/Port/Ressource. Ressource handlers bind a ressource name to an attribute or method
 * of an element, ports listen to ressources another port advertises, and requests carry GET or PUT
 * verbs with a sender URL for the response. ValueElement exposes its control port and a Value
 * attribute, RecordingElement records ressource notifications and its own disposal, and
 * CountingHandler counts puts handled off the caller's thread. The URL server's tests register and
 * unregister URLs and check that listeners hear of each change.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Driver;
using Elements;
using Elements.Diagnostic;
using URLServer;
using Xunit;

public class ValueElement : Element
{
    public ValueElement(string name) : base(name) { }
    public object Value { get; set; }
    /// <summary>
    /// Opens the protected control port; its URL names "ControlPort", so it is the same port as
    /// ControlPort.
    /// </summary>
    public Port Port { get { return controlPort; } }

    // Takes into Value what the port advertises on the ressource
    public void ListenTo(IPort port, string ressource)
    {
        // Binds the local ressource "Value" to this element's Value property; without it an
        // advertisement would have nowhere to land.
        Port.AddRessourceHandler(new AttributeRessourceHandler("Value", this));
        // The third argument names the local ressource that receives what the remote port
        // advertises.
        Port.Listen(port, ressource, "Value");
    }

    // Sends a request from this element's port to a ressource of another port
    public void Send(IPort to, string ressource, Verb verb, params object[] args)
    {
        URL target = to.URL;
        target.Ressource = ressource;
        URL sender = Port.URL;
        // The sender's ressource is "Value", so a GET response lands in Value, provided a Value
        // handler was added as the tests do first.
        sender.Ressource = "Value";
        Port.SendRequest(new Request(target, args, sender, verb));
    }
}

public class RecordingElement : Element
{
    /// <summary>
    /// Filled through the overrides below when the control port listens to the server under the
    /// ressource names "NewRessources" and "RessourcesLost".
    /// </summary>
    public List<URL> Added = new List<URL>(), Lost = new List<URL>();
    public bool ElementDisposed;
    public int Counted;
    public RecordingElement() : base("Recorder") { }
    public void Count(object value) { Counted++; }
    public override void NewRessources(URL[] newRessources) { Added.AddRange(newRessources); }
    public override void RessourcesLost(URL[] lostRessources) { Lost.AddRange(lostRessources); }
    protected override void DisposeElement() { ElementDisposed = true; }
}

public class TestDriver : AbstractDriver
{
    public TestDriver() : base("TestDriver") { }
}

// Counts what reaches its ressource, handled on the element's own thread
public class CountingHandler : AttributeRessourceHandler
{
    public int Count;
    /// <summary>
    /// Passing the port to the base constructor attaches the handler to it, as
    /// HandlerMadeOnAPortAnswersGetAndPut shows.
    /// </summary>
    public CountingHandler(IPort port) : base("Value", port) { Enqueue = true; }
    protected override void Put(object[] args) { Count++; }
}

public class ElementsTests
{
    [Fact]
    public void ListeningPortReceivesAdvertisedValue()
    {
        ValueElement source = new ValueElement("Source");
        ValueElement sink = new ValueElement("Sink");
        sink.ListenTo(source.Port, "Out");
        source.Port.AdvertiseRessource("Out", new object[] { 42 });
        // Checked right after advertising, so unqueued delivery completes before
        // AdvertiseRessource returns.
        Assert.Equal(42, sink.Value);
        source.Port.AdvertiseRessource("Other", new object[] { 43 });
        // "Other" has no listener, so Value keeps 42.
        Assert.Equal(42, sink.Value);
    }

    [Fact]
    public void EnqueuedHandlerHandlesEveryAdvertisement()
    {
        ValueElement source = new ValueElement("Source");
        ValueElement sink = new ValueElement("Sink");
        CountingHandler handler = new CountingHandler(sink.Port);
        sink.Port.Listen(source.Port, "Out", "Value");
        // Two hundred thousand advertisements; every 50000 the test polls until the handler's
        // count has caught up with i.
        for (int i = 1; i <= 200000; i++)
        {
            source.Port.AdvertiseRessource("Out", new object[] { i });
            if (i % 50000 == 0) // the queue drains and grows again
                Assert.True(Wait.Until(() => handler.Count == i));
        }
    }

    [Fact]
    public void GetRequestThroughConnectedPortsGetsItsResponse()
    {
        ValueElement server = new ValueElement("Server");
        ValueElement client = new ValueElement("Client");
        server.Value = "answer";
        server.Port.AddRessourceHandler(new AttributeRessourceHandler("Value", server));
        client.Port.AddRessourceHandler(new AttributeRessourceHandler("Value", client));
        // Connecting lets SendRequestToAll reach the server without building its URL; the GET
        // response fills client.Value.
        client.Port.Connect(server.Port);
        client.Port.SendRequestToAll("Value", "Value", null, Verb.GET);
        Assert.Equal("answer", client.Value);
    }

    [Fact]
    public void DisposeRequestOnControlPortDisposesTheElement()
    {
        ValueElement element = new ValueElement("Disposable");
        ValueElement caller = new ValueElement("Caller");
        bool disposed = false;
        element.Disposed += delegate { disposed = true; };
        URL target = element.ControlPort.URL;
        // The control port's "Dispose" ressource takes a PUT and disposes its element, raising
        // Disposed.
        target.Ressource = "Dispose";
        caller.Port.SendRequest(new Request(target, null, caller.Port.URL, Verb.PUT));
        Assert.True(disposed);
    }

    [Fact]
    public void HandlerMadeOnAPortAnswersGetAndPut()
    {
        ValueElement server = new ValueElement("Server");
        ValueElement client = new ValueElement("Client");
        // Never added by hand: the constructor taking a port attaches the handler, so the server
        // answers through it.
        new AttributeRessourceHandler("Value", server.Port);
        client.Port.AddRessourceHandler(new AttributeRessourceHandler("Value", client));
        server.Value = 3;
        client.Send(server.Port, "Value", Verb.GET);
        Assert.Equal(3, client.Value);
        client.Send(server.Port, "Value", Verb.PUT, 5);
        Assert.Equal(5, server.Value);
        // Attaching through the constructor registers the handler once.
        Assert.Single(server.RessourceHandlers);
        // Three ressources precede Value in the control port's list, so it sits at index 3.
        Assert.Equal("/Server/ControlPort/Value", server.Port.AvailableRessources[3].FullURL);
        URL parsed = new URL("/Server/ControlPort/Value", null); // the form FullURL gives
        Assert.Equal(new[] { "Server", "ControlPort", "Value" }, new[] { parsed.Module, parsed.Port, parsed.Ressource });

        // a handler without handling calls its method once, whatever the verb
        RecordingElement counter = new RecordingElement();
        // Binds "Count" to the element's Count method; with NoHandling the put reaches it once.
        new OperationRessourceHandler("Count", counter.ControlPort).NoHandling = true;
        client.Send(counter.ControlPort, "Count", Verb.PUT, 1);
        Assert.Equal(1, counter.Counted);
    }

    [Fact]
    public void AdvertiseReachesListenersAndRaisesRessourceChanged()
    {
        ValueElement source = new ValueElement("Source");
        ValueElement sink = new ValueElement("Sink");
        RessourceHandler handler = new AttributeRessourceHandler("Value", source.Port);
        sink.ListenTo(source.Port, "Value");
        List<string> changed = new List<string>();
        source.RessourceChanged += delegate(IElement sender, string ressource) { changed.Add(ressource); };
        // Advertise with a value sends that value; Advertise with no argument below reads the
        // attribute's current value.
        handler.Advertise(9);
        Assert.Equal(9, sink.Value);
        source.Value = 11;
        handler.Advertise();
        Assert.Equal(11, sink.Value);
        // RessourceChanged is raised once per Advertise, naming the ressource.
        Assert.Equal(new[] { "Value", "Value" }, changed);
    }

    [Fact]
    public void DriverStartsAndStopsThroughItsControlPort()
    {
        TestDriver driver = new TestDriver();
        ValueElement controller = new ValueElement("Controller");
        controller.Port.AddRessourceHandler(new AttributeRessourceHandler("Value", controller));
        // State takes a PUT of a state, while Stop and Start need no arguments.
        controller.Send(driver.ControlPort, "State", Verb.PUT, States.STARTED);
        Assert.Equal(States.STARTED, driver.State);
        controller.Send(driver.ControlPort, "Stop", Verb.PUT);
        Assert.Equal(States.STOPPED, driver.State);
        controller.Send(driver.ControlPort, "Start", Verb.PUT);
        // The GET response comes back into controller.Value through the handler added above.
        controller.Send(driver.ControlPort, "State", Verb.GET);
        Assert.Equal(States.STARTED, controller.Value);
    }

    [Fact]
    public void ServerRegistersSearchesAndAdvertisesURLs()
    {
        Server server = new Server("URLServer");
        ValueElement client = new ValueElement("Client");
        ValueElement added = new ValueElement("Added");
        ValueElement removed = new ValueElement("Removed");
        added.ListenTo(server.URLRegisterOutput, "LastAddedURLs");
        removed.ListenTo(server.URLRegisterOutput, "LastRemovedURLs");
        URL sample = new URL("Generator", "Output", "Sample", null);
        URL other = new URL("Scope", "Output", "ChannelOutput", null);
        // Cast to object so the array travels as one argument instead of being spread into the
        // params array.
        client.Send(server.URLRegisterInput, "RegisterURLs", Verb.PUT, (object)new URL[] { sample, other });
        // Searching by ressource name finds only the URL whose ressource is "Sample".
        Assert.Equal(new[] { sample }, server.SearchRessource("Sample"));
        Assert.Equal(new[] { sample, other }, added.Value);
        client.Send(server.URLRegisterInput, "UnRegisterURLs", Verb.PUT, (object)new URL[] { sample });
        Assert.Equal(new[] { sample }, removed.Value);
        // Unregistering removes the URL from searches as well as advertising it as removed.
        Assert.Empty(server.SearchRessource("Sample"));
    }

    [Fact]
    public void ElementListeningToTheServerReachesNewRessourcesAndRessourcesLost()
    {
        Server server = new Server("URLServer");
        RecordingElement element = new RecordingElement();
        element.ControlPort.Listen(server.URLRegisterOutput, "LastAddedURLs", "NewRessources");
        element.ControlPort.Listen(server.URLRegisterOutput, "LastRemovedURLs", "RessourcesLost");
        URL sample = new URL("Generator", "Output", "Sample", null);
        URL level = new URL("Generator", "Output", "Level", null);
        server.RegisterURLs(sample, level); // advertised once per call
        Assert.Equal(new[] { sample, level }, element.Added);
        server.UnRegisterURLs(sample, level);
        Assert.Equal(new[] { sample, level }, element.Lost);
    }

    [Fact]
    public void DisposeElementRunsOnDispose()
    {
        RecordingElement element = new RecordingElement();
        // Dispose calls the DisposeElement override.
        element.Dispose();
        Assert.True(element.ElementDisposed);
    }

    [Fact]
    public void DiagnosticModuleShowsTheMessagesOfAnElementInDiagnosticMode()
    {
        ValueElement element = new ValueElement("Observed");
        ValueElement client = new ValueElement("Client");
        element.Port.AddRessourceHandler(new AttributeRessourceHandler("Value", element));
        DiagnosticModule module = new DiagnosticModule();
        // Listening with "*" as the local ressource lets the diagnostic port take what
        // DiagnosticData advertises.
        module.Ports.Find(p => p.PortName == "DiagnosticInfoPort").Listen(element.DiagnosticPort, "DiagnosticData", "*");
        element.DiagnosticMode = true;
        client.Send(element.Port, "Value", Verb.PUT, 1);
        TextBox text = (TextBox)module.Controls["diagTextBox"];
        // The text box fills later than the request returns, so the test polls for it.
        Assert.True(Wait.Until(() => text.Text.Contains("Target: /Observed/ControlPort/Value")));
        Assert.DoesNotContain("\u0011", text.Text); // each message on its own lines
        Assert.Contains("\r\n", text.Text);
    }
}
