using System.Threading;
using Elements;
using Xunit;

public class ValueElement : Element
{
    public ValueElement(string name) : base(name) { }
    public object Value { get; set; }
    public Port Port { get { return controlPort; } }
}

public class ElementsTests
{
    [Fact]
    public void ListeningPortReceivesAdvertisedValue()
    {
        ValueElement source = new ValueElement("Source");
        ValueElement sink = new ValueElement("Sink");
        sink.Port.AddRessourceHandler(new AttributeRessourceHandler("Value", sink));
        sink.Port.Listen(source.Port, "Out", "Value");
        source.Port.AdvertiseRessource("Out", new object[] { 42 });
        Assert.Equal(42, sink.Value);
        source.Port.AdvertiseRessource("Other", new object[] { 43 });
        Assert.Equal(42, sink.Value);
    }

    [Fact]
    public void GetRequestThroughConnectedPortsGetsItsResponse()
    {
        ValueElement server = new ValueElement("Server");
        ValueElement client = new ValueElement("Client");
        server.Value = "answer";
        server.Port.AddRessourceHandler(new AttributeRessourceHandler("Value", server));
        client.Port.AddRessourceHandler(new AttributeRessourceHandler("Value", client));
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
        target.Ressource = "Dispose";
        caller.Port.SendRequest(new Request(target, null, caller.Port.URL, Verb.PUT));
        Assert.True(disposed);
    }
}
