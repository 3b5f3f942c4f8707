using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MusicMaster;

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
		}
        #endregion

        #region Methods

        // let the procedure know that a new step has arrived
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void add_steps(IEnumerable<ProcedureNode> _steps)
		{
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void set_current(string naam)
        {
        }

        // Run the stuff
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void run()
		{
		}

        // dopo che un nodo chiama il procedure callback viene condotta un'analisi, se non sono rimasti step terminati alla fine
        // la procedura viene disattivata di fatto
        #region Router
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void one_aborted()
		{
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void one_started()
		{
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void one_terminated(bool success, ProcedureData data)
		{
		}
        #endregion

        // someone tells, procedure class, that a node was added
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void node_added(ProcedureNode nodo)
		{
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void set_last_node_icons(int icon_on_start, int icon_on_fail, int icon_on_success)
		{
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
                get;
			}

            private Procedure master_proc
			{
                [MethodImpl(MethodImplOptions.NoInlining)]
                set { }
            }
            #endregion

            #region Constructor

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ProcedureNode(string _name, ProcedureMethod pm, Procedure procedura_di_partenza)
			{
			}
            #endregion

            #region Methods

            // adds a child step
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void add_child(ProcedureNode padre)
			{
			}
			
			// execute this node
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void execute(ProcedureData b)
			{
			}
			
			// call explicitly
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void execute(ProcedureData b, bool aborted)
			{
			}

			// this is callallbackkato, let the node know it has finished its work
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void on_method_completed(bool success, ProcedureData dati_passati)
			{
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
