/*
 * Contract for a locator that keeps registered URLs, changes them in batches and searches them by
 * resource.
 */
namespace Elements{
	public interface IRessourceLocator{
		/// <summary>
		/// Register Port
		/// </summary>
		IPort URLRegisterInput { get; }
		IPort URLRegisterOutput { get; }
		URL[] URLs { get; }
		URL[] LastAddedURLs { get; }
		URL[] LastRemovedURLs { get; }
		/// <summary>
		/// Params lets a caller pass one URL or many in a single call.
		/// </summary>
		void RegisterURLs(params URL[] urls);
		void UnRegisterURLs(params URL[] urls);
		URL[] SearchRessource(string ressource);
	}
}
