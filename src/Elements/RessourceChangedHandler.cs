/*
 * Callback signature naming the sending element and the resource that changed.
 */
namespace Elements{
	public delegate void RessourceChangedHandler(IElement sender, string ressource);
}
