/*
 * Declares a callback type that receives a response along with the port that sent it.
 */
namespace Elements
{
    public delegate void NewRessourceHandler(IResponse m, IPort sender);
}
