using System.Collections.Generic;

namespace DRAVAVAN.Frontpage.Util
{
	public static class ListExtensions
	{
		/// <summary>
		/// Shuffles the list in place: each entry swaps with a random one from its own index up to
		/// the end.
		/// </summary>
		public static void Shuffle<T>(this IList<T> list)
		{
			for (int i = 0; i < list.Count; i++)
			{
				int randomIndex = UnityEngine.Random.Range(i, list.Count);
				T temp = list[i];
				list[i] = list[randomIndex];
				list[randomIndex] = temp;
			}
		}
	}
}
