namespace AppBuilder
{
	public class Globals
	{
		/// <summary>
		/// Values of Models.TypeID.
		/// </summary>
		public enum ModelTypes
		{
			PartialLeastSquares = 1,
			ArtificialNeuralNetwork = 2,
			UserDefined = 3
		}
	}
}
