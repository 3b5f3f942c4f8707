using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace TallaLor
{
	// spiegazione dello schema ooo
	
	// un ProcedureNodeCallback e' *semplicemente* una funzione che ha Nodo e rispettivi data, ma che NON
	// TORNA NULLA. Questo vuol dire che, quando la finisci, la dovrai callare in modo che venga informata anche
	// la sequenza dei nodi (tutto genera dal nodo di root)
	
	// un ProcedureNode e' un complesso: Method, Callback per la root, Delegate le varie. Vedi sotto per altri commenti

    internal sealed class Procedure
	{
		static int last_id = 0;

		// unique id increment
		public int id_proc;

		// first node
		public ProcedureNode base_node;

		// last node
		public ProcedureNode last_node = null;

		// procedure callback func
		public ProcedureCallback callback;

        #region Start
        int aborted = 0;

		int started = 0;

		int terminated = 0;
        #endregion

        public ProcedureData input_data = null;

		Dictionary<string, ProcedureNode> allNodes = new Dictionary<string, ProcedureNode>();

		public string name;
		
		public bool success;

		private ProcedureState _state;

        #region Properties

        public ProcedureState state
		{
            get { return _state; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _state = value; }
        }
        #endregion

        #region Constructors
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Procedure(string _name)
		{
			id_proc = ++last_id;
			name = _name;
			state = ProcedureState.Idle;
		}
        #endregion

        #region Methods

        // let the procedure know that a new step has arrived
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void add_steps(IEnumerable<ProcedureNode> _steps)
		{
			// each step follows the last one added
			foreach (ProcedureNode step in _steps)
			{
				node_added(step);
				if (last_node == null)
					base_node = step;
				else
					last_node.add_child(step);
				last_node = step;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void set_current(string step_name)
        {
			// the next steps are added after the named one, as a branch of it
			last_node = allNodes[step_name];
        }

        // Run the stuff
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void run()
		{
			aborted = 0;
			started = 0;
			terminated = 0;
			output_data = null;
			success = false;
			state = ProcedureState.Running;
			if (input_data == null)
				input_data = new ProcedureData();
			if (base_node == null)
			{
				success = true;
				end();
				return;
			}
			base_node.execute(input_data);
		}

		// the data of the step that ended the chain, handed to the callback
		ProcedureData output_data;

		// no step left running: the procedure ends and tells its callback
		private void end()
		{
			state = aborted > 0 ? ProcedureState.TerminatedAborted : ProcedureState.Terminated;
			if (aborted > 0)
				success = false;
			if (callback != null)
				callback(success, output_data ?? input_data);
		}

        // dopo che un nodo chiama il procedure callback viene condotta un'analisi, se non sono rimasti step terminati alla fine
        // la procedura viene disattivata di fatto
        #region Router
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void one_aborted()
		{
			aborted++;
			state = ProcedureState.Aborting;
			if (started == terminated + aborted)
				end();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void one_started()
		{
			started++;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void one_terminated(bool success, ProcedureData data)
		{
			terminated++;
			// the step that ends the chain hands its result on
			this.success = success;
			output_data = data;
			if (started == terminated + aborted)
				end();
		}
        #endregion

        // someone tells, procedure class, that a node was added
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void node_added(ProcedureNode nodo)
		{
			nodo.master_proc = this;
			allNodes[nodo.name] = nodo;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void set_last_node_icons(int icon_on_start, int icon_on_fail, int icon_on_success)
		{
			last_node.icon_on_start = icon_on_start;
			last_node.icon_on_fail = icon_on_fail;
			last_node.icon_on_success = icon_on_success;
		}
        #endregion

        #region Nested type: NodeStart
        public enum NodeStart
		{
			OnCallback,
			OnUpdate,
			OnResume
		}
        #endregion

        #region Nested type: NodeType
        public enum NodeType
        {
            Normal,
            Download,
            Upload,
            Login,
        }
        #endregion

        #region Nested type: ProcedureNode
        public sealed class ProcedureNode
		{ 
			public static int last_id = 0;

			#region Simple local variables
			public int id_node;

			public string name;

			public List<ProcedureNode> children;

			public ProcedureNode parent = null;
			#endregion

			public ProcedureMethod procedureMethod = null;
			public ProcedureCondition Condition = null;

			private Procedure _master_proc = null;

			private System.Action on_resume_delegate;

			public NodeStart nodeStart = NodeStart.OnCallback;

            #region slot
            public int icon_on_start = 0;
            public int icon_on_fail = 0;
            public int icon_on_success = 0;
            #endregion

            #region Properties
            public int id_proc
			{
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return _master_proc == null ? 0 : _master_proc.id_proc; }
			}

            internal Procedure master_proc
			{
                [MethodImpl(MethodImplOptions.NoInlining)]
                set { _master_proc = value; }
            }
            #endregion

            #region Constructor

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ProcedureNode(string _name, ProcedureMethod pm, Procedure procedura_di_partenza)
			{
				id_node = ++last_id;
				name = _name;
				procedureMethod = pm;
				children = new List<ProcedureNode>();
				if (procedura_di_partenza != null)
					procedura_di_partenza.node_added(this);
			}
            #endregion

            #region Methods

            // adds a child step
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void add_child(ProcedureNode child)
			{
				child.parent = this;
				children.Add(child);
			}
			
			// execute this node
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void execute(ProcedureData data)
			{
				// a node queued for the game's update runs there with the data it was given
				if (queued_data != null)
				{
					data = queued_data;
					queued_data = null;
					execute(data, false);
					return;
				}
				if (nodeStart == NodeStart.OnUpdate)
				{
					queued_data = data;
					lock (Globals.update_critical_procNodes)
						Globals.update_critical_procNodes.Enqueue(this);
					return;
				}
				if (nodeStart == NodeStart.OnResume)
				{
					// run once, when the game comes back to the foreground
					on_resume_delegate = () =>
					{
						ApplicationUtilities.Resumed -= on_resume_delegate;
						execute(data, false);
					};
					ApplicationUtilities.Resumed += on_resume_delegate;
					return;
				}
				execute(data, false);
			}

			// the data a queued node is run with
			ProcedureData queued_data;
			
			// call explicitly
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void execute(ProcedureData data, bool aborted)
			{
				// a held child was counted as started by hold
				if (held)
					held = false;
				else
					_master_proc.one_started();
				if (aborted || _master_proc.state == ProcedureState.Aborting)
				{
					_master_proc.one_aborted();
					return;
				}
				if (data == null)
					data = new ProcedureData();
				input = data;
				data.stepName = name;
				data.stepId = id_node;
				data.procName = _master_proc.name;
				data.procId = _master_proc.id_proc;
				if (procedureMethod == null)
				{
					on_method_completed(true, data);
					return;
				}
				procedureMethod(data, on_method_completed);
			}

			// the data this node was run with
			ProcedureData input;

			// this is callallbackkato, let the node know it has finished its work
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void on_method_completed(bool success, ProcedureData dati_passati)
			{
				if (dati_passati == null)
					dati_passati = input;
				// the condition decides whether the chain goes on; without one, only a success goes on
				bool go_on = Condition != null ? Condition(success, dati_passati) : success;
				if (!go_on || children.Count == 0)
				{
					_master_proc.one_terminated(success, dati_passati);
					return;
				}
				// the children are counted as started before this one ends, so the procedure stays open
				foreach (ProcedureNode child in children)
					child.hold();
				_master_proc.terminated++;
				foreach (ProcedureNode child in children)
					child.execute_held(dati_passati);
			}

			bool held;

			private void hold()
			{
				held = true;
				_master_proc.one_started();
			}

			private void execute_held(ProcedureData data)
			{
				execute(data);
			}
            #endregion

        }
		#endregion

		#region Nested type: ProcedureState
		public enum ProcedureState
		{
			Idle,
			Running,
			Aborting,
			Aborted,
			Terminated,
			TerminatedAborted
		}
        #endregion
    }
}
