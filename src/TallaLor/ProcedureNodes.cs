using System;
using System.Collections;
using System.Collections.Generic;

namespace TallaLor
{
	/// <summary>
	/// A step that the procedure engine runs: it gets the data handed on and must call the
	/// callback when it is done. execute() runs the step alone, as a procedure of its own.
	/// </summary>
	internal abstract class ProcedureStepNode
	{
		/// <summary>
		/// When the step starts: on the callback of the step before it, or on the game's next update
		/// (steps that show something on screen).
		/// </summary>
		protected Procedure.NodeStart start = Procedure.NodeStart.OnCallback;

		/// <summary>
		/// Called with the result when the step, run by execute(), is done.
		/// </summary>
		protected ProcedureNodeCallback appended;

		internal abstract void run(ProcedureData data, ProcedureNodeCallback callback);

		internal Procedure.ProcedureNode as_node(string name, bool stop_on_failure)
		{
			Procedure.ProcedureNode node = new Procedure.ProcedureNode(name, run, null);
			node.nodeStart = start;
			if (!stop_on_failure)
				node.Condition = (success, data) => true;
			return node;
		}

		public void execute()
		{
			Procedure procedure = new Procedure(GetType().Name);
			procedure.add_steps(new Procedure.ProcedureNode[] { as_node(GetType().Name, true) });
			procedure.callback = (success, data) =>
			{
				if (appended != null)
					appended(success, data);
			};
			procedure.run();
		}
	}

	/// <summary>
	/// A box with a text for the player: a plain message closed with OK, a Yes/No question, or a
	/// text to type between min and max letters. The data gets how_answered (the index of the
	/// choice: 0 OK or Yes, 1 No) and text (the typed text); an Action&lt;int&gt; gets 1 when the
	/// player accepted (OK or Yes) and 0 otherwise; an Action&lt;string&gt; gets the text typed.
	/// The step fails when the player says No or types too short a text.
	/// </summary>
	internal sealed class QuestionBoxProcedureNode : ProcedureStepNode
	{
		/// <summary>
		/// The input window of the last text box shown, null before the first.
		/// </summary>
		internal static Window_ChatInput selected_window;

		readonly string message;
		readonly bool yes_no;
		readonly int min_length;
		readonly int max_length;
		readonly Action<int> on_answer;
		readonly Action<string> on_text;

		public QuestionBoxProcedureNode(string message) : this(message, false, null)
		{
		}

		public QuestionBoxProcedureNode(string message, bool yes_no) : this(message, yes_no, null)
		{
		}

		public QuestionBoxProcedureNode(string message, bool yes_no, Action<int> on_answer)
		{
			this.message = message;
			this.yes_no = yes_no;
			this.on_answer = on_answer;
			start = Procedure.NodeStart.OnUpdate;
		}

		public QuestionBoxProcedureNode(string message, Action<int> on_answer) : this(message, false, on_answer)
		{
		}

		public QuestionBoxProcedureNode(string message, Action<string> on_text) : this(message, false, null)
		{
			this.on_text = on_text;
		}

		public QuestionBoxProcedureNode(string message, int min_length, int max_length, Action<string> on_text) : this(message, on_text)
		{
			this.min_length = min_length;
			this.max_length = max_length;
		}

		internal override void run(ProcedureData data, ProcedureNodeCallback callback)
		{
			if (max_length > 0)
			{
				ask_text(data, callback);
				return;
			}
			string[] choices = yes_no ? new string[] { "Yes", "No" } : new string[] { "OK" };
			Messages_Manager.EnqueueMessage(new List<string>() { message }, 0, Messages_Manager.CloseMode.UserClose, choices, (int index) =>
			{
				data.how_answered = index;
				bool accepted = index == 0;
				if (on_answer != null)
					on_answer(accepted ? 1 : 0);
				if (on_text != null)
					on_text(data.text ?? "");
				callback(accepted || !yes_no, data);
			});
		}

		void ask_text(ProcedureData data, ProcedureNodeCallback callback)
		{
			Scene_Base scene = Globals.scene;
			Messages_Manager.ShowMessage(message, 0, Messages_Manager.CloseMode.CodeClose);
			Window_ChatInput input = new Window_ChatInput(0, Globals.Graphics.height - 64, Globals.Graphics.width, 64, new Window_Base(0, 0, 1, 1), false, max_length);
			selected_window = input;
			if (scene != null)
				scene.all_windows.Add(input);
			input.onAccept += (string text) =>
			{
				if (scene != null)
					scene.all_windows.Remove(input);
				Messages_Manager.TerminateMessage();
				data.text = text;
				bool long_enough = text.Length >= min_length;
				data.how_answered = long_enough ? 0 : 1;
				if (long_enough && on_text != null)
					on_text(text);
				callback(long_enough, data);
			};
		}
	}

	/// <summary>
	/// A step that calls a method: a procedure step, which says itself when it is done, or a plain
	/// action, done when it returns.
	/// </summary>
	internal sealed class MethodProcedureNode : ProcedureStepNode
	{
		readonly ProcedureMethod method;
		readonly Action action;

		public MethodProcedureNode(ProcedureMethod method)
		{
			this.method = method;
		}

		public MethodProcedureNode(Action action)
		{
			this.action = action;
		}

		internal static MethodProcedureNode exec_add(ProcedureMethod method)
		{
			return new MethodProcedureNode(method);
		}

		internal override void run(ProcedureData data, ProcedureNodeCallback callback)
		{
			if (method != null)
			{
				method(data, callback);
				return;
			}
			action();
			callback(true, data);
		}
	}

	/// <summary>
	/// Runs its step only when the condition holds on the data handed on; else it goes on at once.
	/// </summary>
	internal sealed class ConditionalProcedureNode : ProcedureStepNode
	{
		readonly Func<ProcedureData, bool> condition;
		readonly ProcedureStepNode node;

		public ConditionalProcedureNode(Func<ProcedureData, bool> condition, ProcedureStepNode node)
		{
			this.condition = condition;
			this.node = node;
		}

		internal override void run(ProcedureData data, ProcedureNodeCallback callback)
		{
			if (condition(data))
				node.run(data, callback);
			else
				callback(true, data);
		}
	}

	/// <summary>
	/// Steps run one after the other, each when the one before has called back, with the data
	/// handed on. With stop_on_failure a failed step ends the sequence; else every step runs.
	/// The appended callback gets the result of the last step run.
	/// </summary>
	internal sealed class MethodSequenceBuilderProcedureNode : ProcedureStepNode, IEnumerable<ProcedureStepNode>
	{
		readonly bool stop_on_failure;
		readonly List<ProcedureStepNode> steps = new List<ProcedureStepNode>();

		public MethodSequenceBuilderProcedureNode(bool stop_on_failure)
		{
			this.stop_on_failure = stop_on_failure;
		}

		public void Add(ProcedureStepNode step)
		{
			steps.Add(step);
		}

		public MethodSequenceBuilderProcedureNode Append(ProcedureNodeCallback callback)
		{
			appended += callback;
			return this;
		}

		internal static MethodSequenceBuilderProcedureNode method_sequence(params ProcedureStepNode[] steps)
		{
			MethodSequenceBuilderProcedureNode sequence = new MethodSequenceBuilderProcedureNode(true);
			sequence.steps.AddRange(steps);
			return sequence;
		}

		internal override void run(ProcedureData data, ProcedureNodeCallback callback)
		{
			Procedure procedure = new Procedure(GetType().Name);
			List<Procedure.ProcedureNode> nodes = new List<Procedure.ProcedureNode>();
			for (int i = 0; i < steps.Count; i++)
				nodes.Add(steps[i].as_node(procedure.name + "." + i, stop_on_failure));
			procedure.add_steps(nodes);
			procedure.input_data = data;
			procedure.callback = (success, result) => callback(success, result);
			procedure.run();
		}

		public new void execute()
		{
			run(new ProcedureData(), (success, data) =>
			{
				if (appended != null)
					appended(success, data);
			});
		}

		public IEnumerator<ProcedureStepNode> GetEnumerator()
		{
			return steps.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return steps.GetEnumerator();
		}
	}
}
