/*
 * Carries the outcome of a platform call as an error string.
 */
namespace EveryPang.OutGame
{
	using UnityEngine;
 
	public interface IPlatformResult
	{
		string Error { get; }
	}
}
