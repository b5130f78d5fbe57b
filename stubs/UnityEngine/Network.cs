// Stand-in for the Unity engine: legacy networking with this process as the host peer.
using System;

namespace UnityEngine
{
	public enum RPCMode { Server, Others, All, OthersBuffered, AllBuffered }

	public enum NetworkConnectionError { NoError, CreateSocketOrThreadFailure }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute { }

	public struct NetworkPlayer { }

	public struct NetworkViewID
	{
		internal int id;
		public override string ToString() { return "NetworkViewID " + id; }
	}

	public struct NetworkMessageInfo { }

	public class BitStream
	{
		public bool isWriting;

		/// <summary>
		/// Does nothing in this stub, so value is left unchanged; Unity writes it to the stream or
		/// reads it from the stream.
		/// </summary>
		public void Serialize(ref int value) { }
	}

	public static class Network
	{
		internal static bool started;
		static int nextViewId;

		public static bool isServer { get { return started; } }
		public static bool isClient { get { return false; } }

		/// <summary>
		/// All three arguments are ignored and NoError always comes back; Unity opens a real
		/// listening socket.
		/// </summary>
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			started = true;
			return NetworkConnectionError.NoError;
		}

		internal static void Reset()
		{
			started = false;
			nextViewId = 0;
		}

		internal static NetworkViewID NewViewID()
		{
			NetworkViewID v = new NetworkViewID();
			v.id = ++nextViewId;
			return v;
		}

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			if (!started)
			{
				Debug.LogError("Failed Network.Instantiate because we are not connected.");
				return null;
			}
			return Engine.SpawnNetworked(prefab, position, rotation, 0);
		}

		public static void Destroy(GameObject gameObject) { Object.Destroy(gameObject); }
		public static void RemoveRPCs(NetworkPlayer player) { }
		public static void RemoveRPCs(NetworkViewID viewID) { }
		public static void RemoveRPCsInGroup(int group) { }
		public static void DestroyPlayerObjects(NetworkPlayer player) { }
	}

	public class NetworkView : Behaviour
	{
		// 0 is this peer; any other number stands for another peer.
		internal int ownerPeer;
		public NetworkViewID viewID = Network.NewViewID();

		public bool isMine { get { return ownerPeer == 0; } }

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			Engine.SendRpc(this, name, mode, args ?? new object[] { null });
		}
	}
}
