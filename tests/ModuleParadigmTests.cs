/*
 * Tests the ModuleParadigm framework's ports: a listening port takes an advertised value into an
 * attribute, a port's own URL parses back with "*" as its ressource, and a handler with NoHandling
 * set applies a request's value to its attribute once. ValueModule keeps what it receives, while
 * CountingModule counts how often its Value setter runs.
 */
using ModuleParadigm;
using Xunit;

public class ValueModule : Module
{
    public ValueModule(string name) : base(name) { }
    public object Value { get; set; }
    public Port Port { get { return controlPort; } }
}

public class CountingModule : Module
{
    public int Sets;
    public CountingModule() : base("Counter") { }
    /// <summary>
    /// The setter ignores the value and only counts calls, so Sets is the number of times a handler
    /// wrote Value.
    /// </summary>
    public object Value { get { return null; } set { Sets++; } }
    public Port Port { get { return controlPort; } }
}

public class ModuleParadigmTests
{
    [Fact]
    public void AdvertisedValueGoesFromPortToPort()
    {
        ValueModule source = new ValueModule("Source");
        ValueModule sink = new ValueModule("Sink");
        sink.Port.AddRessourceHandler(new AttributeRessourceHandler("Value", sink));
        sink.Port.Listen(source.Port, "Out", "Value");
        source.Port.AdvertiseRessource("Out", new object[] { 7 });
        Assert.Equal(7, sink.Value);
        // A port's own URL has "*" as its ressource, standing for the whole port.
        URL parsed = new URL(sink.Port.URL.FullURL, null);
        Assert.Equal(new[] { "Sink", "ControlPort", "*" }, new[] { parsed.Module, parsed.Port, parsed.Ressource });

        // a handler without handling sets its attribute once on a request
        CountingModule counter = new CountingModule();
        AttributeRessourceHandler handler = new AttributeRessourceHandler("Value", counter);
        handler.NoHandling = true;
        counter.Port.AddRessourceHandler(handler);
        URL target = counter.Port.URL;
        target.Ressource = "Value";
        // A PUT whose single argument the handler writes to Value.
        source.Port.SendRequest(new Request(target, new object[] { 1 }, source.Port.URL, Verb.PUT));
        Assert.Equal(1, counter.Sets);
    }
}
