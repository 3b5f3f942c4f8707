/*
 * Builds the social page of the main menu as a tree of ThreeNode entries: an Account page whose
 * entries depend on whether a player is signed in, then Friends, Ladder, Chat, Mail and Feedback,
 * which are enabled only when signed in, and a Change log. Entries are added through a build
 * cursor (current_node and last_node_created), which the add and set helpers move, so every
 * populate method and server callback first points the cursor at the node it fills. Server
 * requests go out through ProcFactory, SsgLibraryAPI and AzureManager and answer through
 * callbacks, which append their results to the stored page nodes or show a message with tell.
 * After an action changes server state, refresh rebuilds the affected node by running its
 * on_populate again, which downloads that node's data anew. Text input and yes/no confirmation use
 * QuestionBoxProcedureNode, wrapped by ask and tell.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using System.Runtime.CompilerServices;
using SsgLibrary;

namespace TallaLor
{
    sealed class Node_Menu_Social : Node_Menu_MainMenu
    {
        /// <summary>
        /// Static, so every Node_Menu_Social instance reads and writes the same list of account
        /// names.
        /// </summary>
        public static List<string> account_names;
        /// <summary>
        /// The Friends, Feedback and Change log pages, first created in on_populate_social and then
        /// set again by each page's populate method to the node being filled. Callbacks and refresh
        /// calls use these fields to find where their results go.
        /// </summary>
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
        /// Feedbacks listed on one page.
        /// </summary>
        const int FEEDBACK_PAGE = 5;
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
        private void on_populate_social(ThreeNode node) 
        {
            // The static list has no initializer, so it is created on first use. Because it is
            // static, account names added at login stay known when the page is rebuilt.
            if (account_names == null)
                account_names = new List<string>();
            // A snapshot taken once, used only to enable the online entries below. The Account
            // page checks UserLogged again each time it opens, so it reflects the state at that
            // moment.
            bool logged = UserAccountInfo.UserLogged;
            // Reopening the social page always starts both the feedback and the change log at page
            // 1.
            nextPageIndexFeedbacks = 1;
            nextPageIndexLog = 1;
            current_node = node;
            // The final order is Account, Friends, Ladder, Chat, Mail, Feedback, Change log. The
            // three pages created below are only added once the loop and the last call run.
            addNodeToCurrent(page("Account", (p) =>
            {
                if (UserAccountInfo.UserLogged)
                    on_populate_ActiveAccountSubTree(p);
                else
                    on_populate_AccountSubTree(p);
            }));
            amiciNode = page("Friends", on_populate_friendlist);
            feedbackNode = page("Feedback", on_populate_feedbacks);
            changelogNode = page("Change log", on_populate_ChangeLog);
            // the pages of the server's players wait for an account
            foreach (ThreeNode online in new ThreeNode[] {
                amiciNode,
                entry("Ladder", (p, i) => Globals.scene.call_scene(new Scene_Ladder())),
                entry("Chat", (p, i) => Globals.scene.call_scene(new Scene_Chat { showRank = true })),
                entry("Mail", (p, i) => Globals.scene.call_scene(new Scene_Messages())),
                feedbackNode })
            {
                // When nobody is signed in, these five entries are still listed but cannot be
                // chosen. The Change log stays enabled either way.
                online.enabled = logged;
                addNodeToCurrent(online);
            }
            addNodeToCurrent(changelogNode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_populate_game_slots(ThreeNode node)
        {
            current_node = node;
            // dates is read just after the request is made. It holds data only if the callback has
            // run by then; when it is null, every slot reads "not uploaded" and its Download entry
            // is disabled.
            SaveBlobParams[] dates = null;
            SsgLibraryAPI.getSaveTimeScheduled((success, data) => dates = data.getObject() as SaveBlobParams[]);
            for (int i = 0; i < Globals.SLOT_COUNT; i++)
            {
                // A for loop has one variable shared by all iterations, so i is copied here. Each
                // Upload and Download lambda then captures its own slot number instead of the
                // final value of i.
                int slot = i;
                SaveBlobParams? date = null;
                // If several entries name the same slot, the last one read wins.
                if (dates != null)
                    foreach (SaveBlobParams d in dates)
                        if (d.slot == slot)
                            date = d;
                // Slots are shown counting from 1, so index 0 reads "Slot 1". The header becomes
                // the cursor, so the Upload and Download entries below attach under it.
                addNodeToCurrentAndBegin(new ThreeNode("Slot " + (slot + 1) + ": " + (date.HasValue ? "uploaded " + date.Value : "not uploaded"), null, null));
                addNodeToCurrent(entry("Upload", (p, x) => on_game_slot(node, slot, true)));
                addNodeToCurrent(entry("Download", (p, x) => on_game_slot(node, slot, false)));
                // last_node_created is the Download entry at this point. Only Download depends on
                // an earlier upload; Upload always stays enabled.
                last_node_created.enabled = date.HasValue;
                // Moves the cursor back up to the Game slots node, so the next slot's header is
                // added beside this one and not under it.
                setCurrentNodeToParent();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void generateFriendSubTree(ThreeNode node)
        {
            FriendConnection friend = (FriendConnection)node.value;
            SocialUtilities.nameToInteract = friend.name;
            current_node = node;
            // A connection type with no case below gets no sub-entries at all.
            switch (friend.type)
            {
                case FriendConnection.ConnectionType.IncomingRequest:
                    // Each handler gets p, the parent of the chosen entry, which is the friend
                    // node itself; friend_name reads the FriendConnection from it.
                    addNodeToCurrent(entry("Accept", (p, i) => acceptInReq(p)));
                    addNodeToCurrent(entry("Refuse", (p, i) => refuseInReq(p)));
                    addNodeToCurrent(entry("Refuse and block", (p, i) => refuseAndLockInReq(p)));
                    break;
                case FriendConnection.ConnectionType.OutgoingRequest:
                    addNodeToCurrent(entry("Withdraw the request", (p, i) => removeOutReq(p)));
                    break;
                case FriendConnection.ConnectionType.Friendship:
                    addNodeToCurrent(entry("Details", (p, i) => startDetailWindow(p)));
                    addNodeToCurrent(entry("Send a mail", (p, i) => sendMessageFriend(p)));
                    addNodeToCurrent(entry("Challenge", (p, i) => challengeFriend(p)));
                    addNodeToCurrent(entry("Remove from friends", (p, i) => removeFriend(p)));
                    break;
                case FriendConnection.ConnectionType.Blocked:
                    addNodeToCurrent(entry("Unblock", (p, i) => UnlockUser(p)));
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void startDetailWindow(ThreeNode node)
        {
            // beside the entries, as the ladder places it, until a key closes it
            int w = Globals.Graphics.width, h = Globals.Graphics.height;
            // Takes the right half of the screen, leaving 64 pixels above and below. On 640×480
            // that is x 320, y 64, width 320, height 352. Writing w - w / 2 keeps odd widths
            // whole: with a width of 641 the window is 321 wide.
            Window_DetailedSocial window = new Window_DetailedSocial(new Rectangle(w / 2, 64, w - w / 2, h - 128));
            window.setup(friend_name(node));
            // Removes any detail window that is already open, so only one is shown at a time.
            Globals.scene.all_windows.RemoveAll(old => old is Window_DetailedSocial);
            Globals.scene.all_windows.Add(window);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void challengeFriend(ThreeNode node)
        {
            SocialUtilities.downloadChallegerData(friend_name(node));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_populate_ActiveAccountSubTree(ThreeNode node)
        {
            current_node = node;
            addNodeToCurrent(new ThreeNode("Signed in as " + UserAccountInfo.UserName, null, null) { selectable = false });
            // After logout, refresh(this) rebuilds the whole social page. The Account page then
            // shows the logged-out entries and the online entries are disabled.
            addNodeToCurrent(entry("Log out", (p, i) => ProcFactory.logout((success, data) => refresh(this))));
            addNodeToCurrent(entry("Log in to another account", (p, i) => ChangeAccount(p.children[i])));
            // entry stores its label as the node's value, and ChangeAccount treats a string value
            // as an account name. Clearing the value makes this entry ask for the name instead.
            last_node_created.value = null;
            addNodeToCurrent(page("Game slots", on_populate_game_slots));
            addNodeToCurrent(entry("Delete this account", (p, i) => DeleteAccount(p)));
        }

        /// <summary>
        /// Used together with setLastChidToCurrent to step the build cursor up or down one level.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void setCurrentNodeToParent()
        {
            // The counterpart of setLastChidToCurrent. Calling it when current_node has no parent
            // leaves the cursor null, and the next addNodeToCurrent will then fail.
            current_node = current_node.parent;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void setLastChidToCurrent()
        {
            // Makes the most recently added node the cursor, so the following entries become its
            // children.
            current_node = last_node_created;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void addNodeToCurrentAndBegin(ThreeNode node)
        {
            // Adds the node and then steps into it. It must be paired with setCurrentNodeToParent
            // to step back out again, as on_populate_game_slots does.
            addNodeToCurrent(node);
            setLastChidToCurrent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void addNodeToCurrent(ThreeNode node)
        {
            // Every builder appends through this method, so last_node_created always points at the
            // newest entry. Callers use that to change its value or enabled state right after
            // adding it.
            current_node.add_child(node);
            last_node_created = node;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_populate_feedbacks(ThreeNode node)
        {
            // Records the node being filled, because the download callback appends to feedbackNode
            // and not to the current cursor.
            feedbackNode = node;
            download_feedbackList(node, nextPageIndexFeedbacks);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_populate_friendlist(ThreeNode node)
        {
            amiciNode = node;
            current_node = node;
            // These two fixed entries come before the downloaded list, which is appended when
            // on_friendlist_completed runs.
            addNodeToCurrent(entry("Send a friend request", (p, i) => InsertNameForRequest()));
            // The label names the mode the entry switches to: in mode 0 the list is sorted by
            // name, so the entry offers "Sort by rank".
            addNodeToCurrent(entry(current_sorting_mode == 0 ? "Sort by rank" : "Sort by name", friendListUpdate));
            SocialUtilities.parse_friend_list(new ProcedureData(), on_friendlist_completed);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_populate_ChangeLog(ThreeNode node)
        {
            changelogNode = node;
            download_changeLogList(node, nextPageIndexLog);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void download_changeLogList(ThreeNode node, int page_index)
        {
            // Stores the page index so the callback can compute the page entries without getting
            // it passed.
            nextPageIndexLog = page_index;
            current_node = node;
            ProcFactory.changeLog_TotalRequest(page_index, 0, 0, on_requestChanghelog_list_completed);
        }
        /// <summary>
        /// This callback takes the result as a plain string, while the feedback and friend
        /// callbacks take a bool plus ProcedureData.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void on_requestChanghelog_list_completed(string total)
        {
            current_node = changelogNode;
            // A null total means the request failed. Only a failure message is added, with no page
            // entries.
            if (total == null)
            {
                addNodeToCurrent(new ThreeNode("The change log could not be downloaded", null, null) { selectable = false });
                return;
            }
            if (SocialUtilities.changeLogList.Count == 0)
                addNodeToCurrent(new ThreeNode("No changes yet", null, null) { selectable = false });
            foreach (Game_ChangeLog log in SocialUtilities.changeLogList)
                addNodeToCurrent(new ThreeNode(log.content, null, null) { leaf = true });
            // A next page exists while the entries shown so far are fewer than total. With a page
            // size of 10 and a total of 25, page 2 gives 20 < 25, so Next page is shown; page 3
            // gives 30, so it is not. total must be an integer string, since it goes through
            // int.Parse.
            add_page_entries(changelogNode, nextPageIndexLog, nextPageIndexLog * Net_Change_log.PAGE_SIZE < int.Parse(total), (node, page_index) =>
            {
                // p here is changelogNode. The refresh runs on_populate_ChangeLog again, which
                // downloads the page just stored.
                nextPageIndexLog = page_index;
                refresh(node);
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_populate_AccountSubTree(ThreeNode node)
        {
            current_node = node;
            // One "Log in as" entry for each name remembered from an earlier login in this
            // session, in the order the names were added.
            foreach (string name in account_names)
            {
                addNodeToCurrent(entry("Log in as " + name, (p, i) => ChangeAccount(p.children[i])));
                // Replaces the label, which entry stored as the value, with the bare name.
                // ChangeAccount then uses it directly and only asks for the password.
                last_node_created.value = name;
            }
            addNodeToCurrent(entry("Log in to another account", (p, i) => ChangeAccount(p.children[i])));
            last_node_created.value = null;
            addNodeToCurrent(entry("Create an account", (p, i) => CreateAccount(p)));
            addNodeToCurrent(entry("Create an account with e-mail", (p, i) => CreateAccountPlus(p)));
            addNodeToCurrent(entry("Register with your e-mail", (p, i) => RegisterAccount(p)));
            addNodeToCurrent(entry("Recover the password", (p, i) => RecoverPass(p)));
            addNodeToCurrent(entry("Recover the account", (p, i) => RecoverAccount(p)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void download_feedbackList(ThreeNode node, int page_index)
        {
            nextPageIndexFeedbacks = page_index;
            current_node = node;
            // The Write entry is added before the request goes out, so it stays first even when
            // the download fails.
            addNodeToCurrent(entry("Write a feedback", InsertFeedbackText));
            // one more than a page tells whether a next page follows
            ProcFactory.download_feedbacks((page_index - 1) * FEEDBACK_PAGE, FEEDBACK_PAGE + 1, on_requestFeedback_list_completed);
        }
        /// <summary>
        /// A separate entry point from download_feedbackList, with the same parameter shape.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void download_feedbackPageList(ThreeNode node, int page_index)
        {
            // Used as the page-entry handler. It stores the new page and refreshes, and the
            // refresh reaches download_feedbackList through on_populate_feedbacks.
            nextPageIndexFeedbacks = page_index;
            refresh(node);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void on_requestFeedback_list_completed(bool success, ProcedureData data)
        {
            current_node = feedbackNode;
            if (!success)
            {
                addNodeToCurrent(new ThreeNode("The feedbacks could not be downloaded", null, null) { selectable = false });
                return;
            }
            if (SocialUtilities.feedbackList.Count == 0)
                addNodeToCurrent(new ThreeNode("No feedbacks yet", null, null) { selectable = false });
            // The extra feedback fetched only to detect a next page is never shown, because at
            // most FEEDBACK_PAGE rows are added.
            for (int i = 0; i < SocialUtilities.feedbackList.Count && i < FEEDBACK_PAGE; i++)
            {
                Feedback feedback = SocialUtilities.feedbackList[i];
                addNodeToCurrent(entry(feedback.testo + " (" + feedback.like_num + (feedback.liked ? " likes, yours too)" : " likes)"), feedbackLike));
                // Replaces the label value with the Feedback itself, which feedbackLike reads back
                // through node.children[index].
                last_node_created.value = feedback;
            }
            add_page_entries(feedbackNode, nextPageIndexFeedbacks, SocialUtilities.feedbackList.Count > FEEDBACK_PAGE, download_feedbackPageList);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void feedbackLike(ThreeNode node, int index)
        {
            Feedback feedback = (Feedback)node.children[index].value;
            ProcFactory.like_feedback(feedback.id, (success, data) =>
            {
                // The outcome decides the message. The refresh reloads the same page, since
                // nextPageIndexFeedbacks is unchanged.
                tell(success ? "You like this feedback." : "You already like this feedback.");
                refresh(feedbackNode);
            });
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void friendListUpdate(ThreeNode node, int index)
        {
            // Switches between 0 and 1. The refresh runs on_populate_friendlist again, which
            // downloads the list and sorts it in the new mode.
            current_sorting_mode = 1 - current_sorting_mode;
            refresh(node);
        }

        /// <summary>
        /// Three overloads share this name. Which one a caller binds to depends only on the
        /// arguments it passes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void on_friendlist_completed()
        {
            // Sorting a copy leaves the order of SocialUtilities.friendsList unchanged.
            List<FriendConnection> friends = new List<FriendConnection>(SocialUtilities.friendsList);
            if (current_sorting_mode == 0)
                friends.Sort((x, y) => string.CompareOrdinal(x.name, y.name));
            else
                friends.Sort((x, y) => friend_rank[y.name] != friend_rank[x.name] ? friend_rank[y.name].CompareTo(friend_rank[x.name]) : string.CompareOrdinal(x.name, y.name));
            string[] titles = { "Requests to you", "Your requests", "Friends", "Blocked" };
            for (int type = 0; type < titles.Length; type++)
            {
                // A connection is listed under the title at the index equal to its type's integer
                // value. A group with no members gets no title.
                List<FriendConnection> group = friends.FindAll(f => (int)f.type == type);
                if (group.Count == 0)
                    continue;
                addNodeToCurrent(new ThreeNode(titles[type], null, null) { selectable = false });
                foreach (FriendConnection friend in group)
                {
                    // Each friend node builds its action entries only when it is opened, through
                    // generateFriendSubTree.
                    addNodeToCurrent(new ThreeNode(friend.name + " (rank " + friend.rank + ")", null, null) { on_populate = generateFriendSubTree });
                    last_node_created.value = friend;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void on_friendlist_completed(bool success)
        {
            if (!success)
            {
                addNodeToCurrent(new ThreeNode("The friend list could not be downloaded", null, null) { selectable = false });
                return;
            }
            // The rank table is rebuilt on each download. If a name appears twice, the last rank
            // read is the one kept.
            friend_rank.Clear();
            foreach (FriendConnection friend in SocialUtilities.friendsList)
                friend_rank[friend.name] = friend.rank;
            on_friendlist_completed();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void on_friendlist_completed(bool success, ProcedureData data)
        {
            // The reply can arrive after other builders have moved the cursor, so it is set back
            // to the Friends page first.
            current_node = amiciNode;
            on_friendlist_completed(success);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_friendRequestSent(bool success, ProcedureData data)
        {
            tell(success ? "Your request to " + data["friendname"] + " has been sent!" : "No request can be sent to " + data["friendname"] + ".");
            // Refreshing the Friends page downloads the list again, so the sent request shows up
            // under the outgoing requests.
            refresh(amiciNode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_removeOutReq_completed(bool success, ProcedureData data)
        {
            tell(success ? "Your request to " + data["friendaccount"] + " has been withdrawn." : "There is no request to " + data["friendaccount"] + " to withdraw.");
            refresh(amiciNode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertFeedbackText(ThreeNode node, int index)
        {
            SocialUtilities.InsertFeedbackText(new ProcedureData(), on_request_feedback_completed);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_request_feedback_completed(bool success, ProcedureData data)
        {
            // an empty text is not posted
            tell(success ? "Thank you, your feedback has been posted!" : "Nothing has been posted.");
            // After posting, the feedback list goes back to its first page.
            nextPageIndexFeedbacks = 1;
            refresh(feedbackNode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertNameForRequest()
        {
            ask("Insert the name of the friend you want to add" + Environment.NewLine + "to your friend list:", 32, name => ProcFactory.send_friend_request(name, on_friendRequestSent));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UnlockUser(ThreeNode node)
        {
            ProcFactory.friend_action(ProcFactory.FriendStep.Unblock, friend_name(node), on_friend_changed("You unblocked {0}.", "{0} is not blocked."));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void removeOutReq(ThreeNode node)
        {
            ProcFactory.friend_action(ProcFactory.FriendStep.Withdraw, friend_name(node), on_removeOutReq_completed);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void removeFriend(ThreeNode node)
        {
            string name = friend_name(node);
            // The answer 1 means yes; any other answer leaves the friendship unchanged.
            new QuestionBoxProcedureNode("Are you sure you want to remove " + name + Environment.NewLine + "from your friend list?", true, (int yes) =>
            {
                if (yes == 1)
                    ProcFactory.friend_action(ProcFactory.FriendStep.Remove, name, on_friend_changed("{0} is no more your friend.", "{0} is not your friend."));
            }).execute();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void sendMessageFriend(ThreeNode node)
        {
            string name = friend_name(node);
            ask("Insert your mail to " + name + Environment.NewLine + "here (max 80 characters):", 80, text => ProcFactory.send_friend_mail(name, text, on_sendMessageFriend_completed));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_sendMessageFriend_completed(bool success, ProcedureData data)
        {
            tell(success ? "Your mail to " + data["friendaccount"] + " has been sent!" : "The mail to " + data["friendaccount"] + " could not be sent.");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void refuseAndLockInReq(ThreeNode node)
        {
            ProcFactory.friend_action(ProcFactory.FriendStep.RefuseAndBlock, friend_name(node), on_friend_changed("You refused and blocked {0}.", "{0} cannot be blocked."));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void refuseInReq(ThreeNode node)
        {
            ProcFactory.friend_action(ProcFactory.FriendStep.Refuse, friend_name(node), on_friend_changed("You refused the request of {0}.", "{0} didn't send you a friendship request."));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void acceptInReq(ThreeNode node)
        {
            ProcFactory.friend_action(ProcFactory.FriendStep.Accept, friend_name(node), on_friend_changed("Now you are friends with {0}!", "{0} didn't send you a friendship request."));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeleteAccount(ThreeNode node)
        {
            // The name is read once, so the messages and the removal from account_names use the
            // account the player was asked about.
            string name = UserAccountInfo.UserName;
            new QuestionBoxProcedureNode("Are you sure you want to delete the account" + Environment.NewLine + name + "? It cannot be undone.", true, (int yes) =>
            {
                if (yes != 1)
                    return;
                AzureManager.AzureManagerUserAction(14, 0, null, new ProcedureData(), (success, data) =>
                {
                    if (!success)
                    {
                        tell("The account " + name + " could not be deleted.");
                        return;
                    }
                    // On success the name is dropped from the remembered accounts, the player is
                    // logged out, and the page is rebuilt when the logout completes.
                    account_names.Remove(name);
                    ProcFactory.logout((done, d) => refresh(this));
                    tell("The account " + name + " has been deleted.");
                });
            }).execute();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ChangeAccount(ThreeNode node)
        {
            string known = node.value as string;
            Action<string> with_name = name => ask("Insert the password of " + name + ":", 32, pass => ProcFactory.login(name, pass, changeAccountComplete));
            if (known != null)
                with_name(known);
            else
                ask("Insert the name of the account:", 32, with_name);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateAccount(ThreeNode node)
        {
            // Each ask opens the next one from its callback, so the name is always taken before
            // the password. No e-mail is sent on this path.
            ask("Insert the name of your new account:", 32, name =>
                ask("Insert its password:", 32, pass => ProcFactory.register_no_browser(name, null, pass, register_terminated_NoBrowser)));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateAccountPlus(ThreeNode node)
        {
            // The same chain as CreateAccount with an e-mail step between the name and the
            // password.
            ask("Insert the name of your new account:", 32, name =>
                ask("Insert your e-mail address, to recover the account:", 64, email =>
                    ask("Insert its password:", 32, pass => ProcFactory.register_no_browser(name, email, pass, register_terminated_NoBrowser))));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RecoverPass(ThreeNode node)
        {
            ask("Insert the name of your account:", 32, name => ProcFactory.reset_password(name, reset_pass_completed));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RecoverAccount(ThreeNode node)
        {
            // the account kept on this device first, else a new password to the account's e-mail
            ProcFactory.recover_session(restoreAccountComplete);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RegisterAccount(ThreeNode node)
        {
            // On this path the e-mail address is the account name.
            ask("Insert your e-mail address," + Environment.NewLine + "the name of your account:", 64, email =>
                ask("Insert its password:", 32, pass => ProcFactory.register(email, pass, register_terminated)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void reset_pass_completed(bool success, ProcedureData data)
        {
            tell(success ? "A new password has been mailed to" + Environment.NewLine + "the account " + data["user"] + "." : "No account is named " + data["user"] + ".");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void register_terminated(bool success, ProcedureData data)
        {
            // On failure this handler shows the message itself. register_terminated_NoBrowser
            // returns silently on failure, so the player sees a single message.
            if (!success)
                tell("The account " + data["email"] + Environment.NewLine + "could not be registered.");
            register_terminated_NoBrowser(success, data);
        }

        /// <summary>
        /// A separate completion handler from register_terminated, for the path without a browser.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void register_terminated_NoBrowser(bool success, ProcedureData data)
        {
            if (!success)
                return;
            // A successful registration also signs the player in through changeAccountComplete,
            // which remembers the name and rebuilds the page.
            tell("Welcome, " + data["user"] + "! Your account has been made.");
            changeAccountComplete(success, data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void changeAccountComplete(bool success, ProcedureData data)
        {
            // a refused login has shown the server's reason
            if (!success)
                return;
            string name = (string)data["user"];
            // A name is remembered only once, however many times that account logs in.
            if (!account_names.Contains(name))
                account_names.Add(name);
            // Rebuilding the whole page switches the Account page to its signed-in entries and
            // enables the online entries.
            refresh(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void restoreAccountComplete(bool success, ProcedureData data)
        {
            // On success the player is welcomed and signed in like any other login. Otherwise the
            // player is asked for the account's e-mail address so a new password can be mailed.
            if (success)
            {
                tell("Welcome back, " + data["user"] + "!");
                changeAccountComplete(success, data);
                return;
            }
            ask("Insert the e-mail address of your account:", 64, email => ProcFactory.reset_password_by_email(email, recoverAccountComplete));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void recoverAccountComplete(bool success, ProcedureData data)
        {
            tell(success ? "A new password has been mailed to" + Environment.NewLine + "the account of " + data["email"] + "." : "No account has the e-mail address" + Environment.NewLine + data["email"] + ".");
        }

        /// <summary>
        /// A page whose entries are made from the state when it opens.
        /// </summary>
        static ThreeNode page(string name, Action<ThreeNode> populate)
        {
            // on_populate runs when the page opens, so its entries reflect the state at that time
            // and not when page was called.
            return new ThreeNode(name, null, null) { on_populate = populate };
        }

        /// <summary>
        /// An entry whose action runs when it is chosen.
        /// </summary>
        static ThreeNode entry(string name, Scene_NewInterface.ActionHandler action)
        {
            // The label is also the node's value, which is why callers that use value for data
            // overwrite it right after adding the entry.
            return new ThreeNode(name, null, action) { leaf = true };
        }

        /// <summary>
        /// Asks the player to type a text (at least a letter) in the game's text input.
        /// </summary>
        static void ask(string question, int max_length, Action<string> on_text)
        {
            new QuestionBoxProcedureNode(question, 1, max_length, on_text).execute();
        }

        /// <summary>
        /// Tells the player the outcome in a box closed with OK.
        /// </summary>
        static void tell(string text)
        {
            new QuestionBoxProcedureNode(text).execute();
        }

        /// <summary>
        /// Makes the node's entries again from the state now and lists them, the cursor on the
        /// same entry when it can still be chosen.
        /// </summary>
        void refresh(ThreeNode node)
        {
            // The cursor index is kept but clamped to the new length: index 4 with 3 new children
            // becomes 2. With no children it becomes 0, since Max(0, -1) is 0.
            int index = node.sub_menu_index;
            node.populate(null);
            node.sub_menu_index = Math.Min(index, Math.Max(0, node.children.Count - 1));
            // If the kept index lands on a label that cannot be chosen, the cursor moves to the
            // first selectable entry. If there is none, FindIndex gives -1 and the cursor goes to
            // 0.
            if (node.sub_menu_selected_node != null && !node.sub_menu_selected_node.selectable)
                node.sub_menu_index = Math.Max(0, node.children.FindIndex(c => c.selectable));
            // The node is shown again only when the current scene is the main menu.
            Scene_MainMenu menu = Globals.scene as Scene_MainMenu;
            if (menu != null)
                menu.window.node = node;
        }

        /// <summary>
        /// The name of the player whose entry (or an entry under it) is node.
        /// </summary>
        static string friend_name(ThreeNode node)
        {
            return ((FriendConnection)node.value).name;
        }

        /// <summary>
        /// Tells how a friend action went ({0} the friend's name) and lists the friends again.
        /// </summary>
        ProcedureCallback on_friend_changed(string done, string refused)
        {
            // The returned callback fills {0} with the friend name the server sends back and
            // reloads the Friends page, so every friend action ends the same way.
            return (success, data) =>
            {
                tell(string.Format(success ? done : refused, data["friendaccount"]));
                refresh(amiciNode);
            };
        }

        /// <summary>
        /// The entries to the pages before and after the page shown, when there are any.
        /// </summary>
        void add_page_entries(ThreeNode node, int page_index, bool more, Scene_NewInterface.ActionHandler to_page)
        {
            // Page entries go after the page content. Next comes before Previous, and each lambda
            // captures page_index from this call: page 1 with more shows only Next, and page 3
            // with no more shows only Previous.
            current_node = node;
            if (more)
                addNodeToCurrent(entry("Next page", (p, i) => to_page(p, page_index + 1)));
            if (page_index > 1)
                addNodeToCurrent(entry("Previous page", (p, i) => to_page(p, page_index - 1)));
        }

        /// <summary>
        /// Saves the game in the slot and uploads it to the save service, or downloads the slot's
        /// save from there and loads it, through the save service's steps; the slots are listed again.
        /// </summary>
        void on_game_slot(ThreeNode slots, int slot, bool upload)
        {
            // The selected save slot is set for the save-service call, and the earlier value is
            // restored once the call is started.
            int? selected = HBTemp.selected_saveslot;
            HBTemp.selected_saveslot = slot;
            if (upload)
                ProcFactory.upload_save((success, data) =>
                {
                    // On success, the first element of the reply gives the upload time shown in
                    // the message.
                    SaveBlobParams[] dates = data.getObject() as SaveBlobParams[];
                    tell(success ? "Slot " + (slot + 1) + " uploaded " + dates[0] + "." : "Slot " + (slot + 1) + " could not be uploaded:" + Environment.NewLine + data["error_message"]);
                });
            else
                AzureManager.AzureManagerGetSave_ARM((success) =>
                {
                    // A downloaded slot is loaded only when the download succeeded. The message is
                    // shown in both cases.
                    if (success)
                        LoadSaveUtilities.load_game_slot(slot);
                    tell(success ? "Slot " + (slot + 1) + " downloaded and loaded." : "Slot " + (slot + 1) + " could not be downloaded.");
                });
            HBTemp.selected_saveslot = selected;
            // slots is the Game slots node, so the slot list is rebuilt and its upload times are
            // read again.
            refresh(slots);
        }
    }
}
