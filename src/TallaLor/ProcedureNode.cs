using System;
using System.Collections.Generic;

namespace TallaLor
{
	/// <summary>
	/// A node of the tree in which a request to the game server and its answer are written: a key,
	/// its text data and child nodes. A request node names the screen and the field asked for, and
	/// may carry a handler that gets the answer node.
	/// </summary>
	internal sealed class ProcedureNode
	{
		public string Key;
		public string Data;
		/// <summary>
		/// The server screen that the field Key is asked of.
		/// </summary>
		public string Screen;
		public Action<ProcedureNode> on_answer;
		List<ProcedureNode> children = new List<ProcedureNode>();

		public ProcedureNode()
		{
		}

		public ProcedureNode(string key, string data)
		{
			Key = key;
			Data = data;
		}

		/// <summary>
		/// Asks for the field post of the screen; handler gets the answer node.
		/// </summary>
		public ProcedureNode Add(string screen, string post, string data = null, Action<ProcedureNode> handler = null)
		{
			ProcedureNode node = new ProcedureNode(post, data);
			node.Screen = screen;
			node.on_answer = handler;
			children.Add(node);
			return node;
		}

		public void Add(ProcedureNode child)
		{
			children.Add(child);
		}

		public IEnumerable<ProcedureNode> Children()
		{
			return children;
		}

		public void destroy()
		{
			foreach (ProcedureNode child in children)
				child.destroy();
			children.Clear();
			on_answer = null;
		}
	}

	/// <summary>
	/// Reads the outcome of a server request from its data.
	/// </summary>
	internal sealed class ProcedureResult
	{
		/// <summary>
		/// Key of the success flag in a ProcedureData.
		/// </summary>
		internal const string SUCCESS = "success";

		readonly ProcedureData data;

		public ProcedureResult(ProcedureData data)
		{
			this.data = data;
		}

		public bool get_success()
		{
			object success;
			return data != null && data.TryGetValue(SUCCESS, out success) && success is bool && (bool)success;
		}
	}
}
