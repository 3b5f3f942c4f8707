using System.Collections.Generic;
using Microsoft.Xna.Framework;
using System.Runtime.CompilerServices;

namespace TallaLor
{
    sealed class Node_Menu_Social : Node_Menu_MainMenu
    {
        /// <summary>
        /// Static, so every Node_Menu_Social instance reads and writes the same list of account
        /// names.
        /// </summary>
        public static List<string> account_names;
        public ThreeNode amiciNode;
        public ThreeNode feedbackNode;
        public ThreeNode changelogNode;
        /// <summary>
        /// Page indexes start at 1, not 0. Keep that base when paging feedbacks or changelog
        /// entries.
        /// </summary>
        int nextPageIndexFeedbacks = 1;
        int nextPageIndexLog = 1;
        /// <summary>
        /// last_node_created and current_node hold a cursor into the tree being built. The add and
        /// set helpers below move it, so the order of those calls decides where new nodes attach.
        /// </summary>
        ThreeNode last_node_created, current_node;
        //sorting
        public Dictionary<string,int> friend_rank = new Dictionary<string,int>();
        /// <summary>
        /// Static, so the sorting choice is shared by all instances and survives rebuilding the
        /// menu. It starts at 0.
        /// </summary>
        public static int current_sorting_mode = 0;

        /// <summary>
        /// The social page of the main menu; on_populate_social puts its entries in.
        /// </summary>
        public Node_Menu_Social() : base(Vocab.mm_social, 11)
        {
            on_populate = on_populate_social;
        }
        /// <summary>
        /// NoInlining keeps this method from being inlined by the JIT, so it stays its own call and
        /// stack frame. The same attribute is used on every method in these files.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_populate_social(ThreeNode b) 
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_populate_game_slots(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void generateFriendSubTree(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void startDetailWindow(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void challengeFriend(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_populate_ActiveAccountSubTree(ThreeNode b)
        {
        }

        /// <summary>
        /// Used together with setLastChidToCurrent to step the build cursor up or down one level.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void setCurrentNodeToParent()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void setLastChidToCurrent()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void addNodeToCurrentAndBegin(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void addNodeToCurrent(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_populate_feedbacks(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_populate_friendlist(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_populate_ChangeLog(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void download_changeLogList(ThreeNode b, int d)
        {
        }
        /// <summary>
        /// This callback takes the result as a plain string, while the feedback and friend
        /// callbacks take a bool plus ProcedureData.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void on_requestChanghelog_list_completed(string b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_populate_AccountSubTree(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void download_feedbackList(ThreeNode b, int d)
        {
        }
        /// <summary>
        /// A separate entry point from download_feedbackList, with the same parameter shape.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void download_feedbackPageList(ThreeNode b, int d)
        {
		}
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void on_requestFeedback_list_completed(bool b, ProcedureData d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void feedbackLike(ThreeNode b, int d)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void friendListUpdate(ThreeNode b, int d)
        {
        }

        /// <summary>
        /// Three overloads share this name. Which one a caller binds to depends only on the
        /// arguments it passes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void on_friendlist_completed()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void on_friendlist_completed(bool b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void on_friendlist_completed(bool b, ProcedureData d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_friendRequestSent(bool b, ProcedureData d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_removeOutReq_completed(bool b, ProcedureData d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertFeedbackText(ThreeNode b, int d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_request_feedback_completed(bool b, ProcedureData d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertNameForRequest()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UnlockUser(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void removeOutReq(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void removeFriend(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void sendMessageFriend(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_sendMessageFriend_completed(bool b, ProcedureData d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void refuseAndLockInReq(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void refuseInReq(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void acceptInReq(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeleteAccount(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ChangeAccount(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateAccount(ThreeNode b)
        {
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateAccountPlus(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RecoverPass(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RecoverAccount(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RegisterAccount(ThreeNode b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void reset_pass_completed(bool b, ProcedureData d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void register_terminated(bool b, ProcedureData d)
        {
        }

        /// <summary>
        /// A separate completion handler from register_terminated, for the path without a browser.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void register_terminated_NoBrowser(bool b, ProcedureData d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void changeAccountComplete(bool b, ProcedureData d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void restoreAccountComplete(bool b, ProcedureData d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void recoverAccountComplete(bool b, ProcedureData d)
        {
        }
    }
}
