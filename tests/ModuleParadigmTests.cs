using ModuleParadigm;
using Xunit;

public class ValueModule : Module
{
    public ValueModule(string name) : base(name) { }
    public object Value { get; set; }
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
    }
}
