/*
 * Gives a WWW request and a PageName, and takes the response text through OnSuccess.
 */
namespace EveryPang.OutGame
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	public interface IPacket
	{
		void OnSuccess(string text);
		WWW GetWWW();
		void Clear();
		string PageName { get; }
	}
}
