/*
 * Turns a protocol request into a WWWForm for posting to the server.
 */
namespace EveryPang.OutGame
{
	using UnityEngine;

	public interface IProtocolServer
	{
		WWWForm ToForm();
	}
}
