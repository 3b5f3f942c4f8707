using System;
using System.Collections.Generic;
using System.IO;
using Common;

namespace TallaLor
{

    static partial class Vocab
    {
        public static bool reload_on_update = false;
        public static string language_abbrev = "";
        static string _lang;
        public static string lang
        {
            get { return _lang; }
            set
            {
#if !MONOMAC
                if (value == "ja") Vocab.Font_Suffix = "_JA_JP";
                else
#endif
                Vocab.Font_Suffix = "";
                Vocab.language_abbrev = value;
                if (isLoaded) Vocab.vocab_dictionary = Calculator.doom2_dictionarys[LocalDictionary.path_character + value + ".lcf"];
                _lang = value;
            }
        }
        public static Common.LocalDictionary vocab_dictionary
        {
            set
            {
                isLoaded = true;
                Scope = "buddhista";//default fallback option
                if (value == null)
                {
                    return;
                }
                string[] game_service = new string[] { "" };
                safeSetFirstValue(value, "game_service", ref game_service[0]);
                Vocab.game_service = game_service[0];
                Update(value);
                Strings.Update(value);
            }
        }
        public static string game_service;
        public static string achi_word;
        public static string achi_earned_descr;
        public static string achi_earned;
        public static string push_new_message_received;
        public static string achi_locked;
        public static string achi_perc;
        public static string login_format;
        public static string logout_format;
        public static string show_achievements;
        public static string sync_achievements;
        public static string sync_status_format;
        public static string adv_buy_now;
        public static string adv_maybe_later;
        public static string adv_more_info;
        public static string ShopCancel;
        public static string ExpTotal;
        public static string ExpNext;
        public static string SaveMessage;
        public static string LoadMessage;
        public static string File;
        public static string PartyName;
        public static string EscapeFailure;
        public static string Victory;
        public static string Defeat;
        public static string LevelUp;
        public static string DoAttack;
        public static string UseItem;
        public static string CriticalToEnemy;
        public static string CriticalToActor;
        public static string ActorEvasion;
        public static string EnemyEvasion;
        public static string EnemyRecovery;
        public static string EnemyNoDamage;
        public static string EnemyDamage;
        public static string completion;
        public static string powers;
        public static string options;
        public static string op_help;
        public static string op_skills;
        public static string op_enemies;
        public static string op_weapons;
        public static string op_armors;
        public static string op_states;
        public static string onepedia;
        public static string[] HelpPagesNames;
        public static string[] HelpPages;
        public static string easy;
        public static string normal;
        public static string hard;
        public static string inventory;
        public static string op_main_quests;
        public static string op_side_quests;
        public static string questlog;
        public static string credits;
        public static string tokens;
        public static string StatusChange;
        public static string Ko;
        public static string level;
        public static string level_a;
        public static string hp;
        public static string hp_a;
        public static string mp;
        public static string mp_a;
        public static string attack;
        public static string item;
        public static string equip;
        public static string status;
        public static string fight;
        public static string escape;
        public static string shutdown;
        public static string to_title;
        public static string resume;
        public static string cancel;
        public static string gold;
        public static string quest_defeat;
        public static string quest_recover;
        public static string quest_discover;
        public static string[] Scopes;
        public static string[] achi;
        public static string[] achi_descr;
        public static string state_no_more;
        public static string state_has_still;
        public static string item_found;
        public static string damages;
        public static string heals;
        public static string removes;
        public static string skills;
        public static string drops;
        public static string Causes;
        public static string data_folder;
        public static string[] options_names;
        public static System.Collections.Generic.Dictionary<string, string> tagdic;
        public static string some_gold_found;
        public static string gold_owned;
        public static string help;
        public static string created;
        public static string secrets;
        public static string permissions_required;
        public static string silent_mode;
        public static string language;
        public static string notifications;
        public static bool isLoaded;
        public static string[] charName;
        public static string[,] percorsi;
        static string[,] razioni;
        static string[,] alchemy;
        static string[,] mecanics;
        static string[,] aerials;
        static string[,] souls;
        public static string diamonds;
        public static string exp;
        public static string exp_gained;

        private static string localization_substring
        {
            get
            {
                if (_lang == "en") return ".lcf";
                return "_" + _lang + ".lcf";
            }
        }

        private static void Update(Common.LocalDictionary value)
        {
            safeSetFirstValue(value, "map_equips_format", ref map_equips_format);
            safeSetFirstValue(value, "shop_now_has", ref shop_now_has);
            safeSetFirstValue(value, "shop_equip", ref shop_equip);
            safeSetFirstValue(value, "shop_you_own_this_already", ref shop_you_own_this_already);
            safeSetFirstValue(value, "shop_you_own_better_already", ref shop_you_own_better_already);
            safeSetFirstValue(value, "shop_how_can_i_help_you", ref shop_how_can_i_help_you);
            safeSetFirstValue(value, "shop_buy_format", ref shop_buy_format);
            safeSetFirstValue(value, "pow_healing_skill", ref pow_healing_skill);
            safeSetFirstValue(value, "master_selection2", ref master_selection2);
            safeSetFirstValue(value, "pow_special_attack", ref pow_special_attack);
            safeSetFirstValue(value, "clchange_unlocked_powers", ref clchange_unlocked_powers);
            safeSetFirstValue(value, "clchange_equipped", ref clchange_equipped);
            safeSetFirstValue(value, "clchange_class_locked", ref clchange_class_locked);
            safeSetFirstValue(value, "clchange_equipped_format", ref clchange_equipped_format);
            safeSetFirstValue(value, "clchange_current_cristals", ref clchange_current_cristals);
            safeSetFirstValue(value, "clchange_required_cristals", ref clchange_required_cristals);
            safeSetFirstValue(value, "clchange_levelup", ref clchange_levelup);
            safeSetFirstValue(value, "clchange_equip", ref clchange_equip);
            safeSetFirstValue(value, "pow_use_on_everyone", ref pow_use_on_everyone);
            safeSetFirstValue(value, "pow_use_on_target", ref pow_use_on_target);
            safeSetFirstValue(value, "pow_unequip", ref pow_unequip);
            safeSetFirstValue(value, "pow_equip", ref pow_equip);
            safeSetFirstValue(value, "pow_desc_passive", ref pow_desc_passive);
            safeSetFirstValue(value, "pow_desc_cost_format", ref pow_desc_cost_format);
            safeSetFirstValue(value, "pow_desc_mod_format", ref pow_desc_mod_format);
            safeSetFirstValue(value, "pow_desc_basedmg_format", ref pow_desc_basedmg_format);
            safeSetFirstValue(value, "pow_desc_states", ref pow_desc_states);
            safeSetFirstValue(value, "pow_desc_specials", ref pow_desc_specials);
            safeSetFirstValue(value, "pow_desc_targets_mp", ref pow_desc_targets_mp);
            safeSetFirstValue(value, "soc_account_create_plus", ref soc_account_create_plus);
            safeSetFirstValue(value, "soc_fri_send_new_request", ref soc_fri_send_new_request);
            safeSetFirstValue(value, "soc_friend_list", ref soc_friend_list);
            safeSetFirstValue(value, "soc_INCOMING_REQUESTS", ref soc_fri_INCOMING_REQUESTS);
            safeSetFirstValue(value, "soc_fri_accept", ref soc_fri_accept);
            safeSetFirstValue(value, "soc_fri_refuse", ref soc_fri_refuse);
            safeSetFirstValue(value, "soc_fri_refuse_ban", ref soc_fri_refuse_ban);
            safeSetFirstValue(value, "soc_FRIEND_LIST", ref soc_fri_FRIEND_LIST);
            safeSetFirstValue(value, "soc_fri_remove", ref soc_fri_remove);
            safeSetFirstValue(value, "soc_REQUESTS_SENT", ref soc_fri_REQUESTS_SENT);
            safeSetFirstValue(value, "soc_fri_unban_user", ref soc_fri_unban_user);
            safeSetFirstValue(value, "soc_register", ref soc_register);
            safeSetFirstValue(value, "soc_link_to_account", ref soc_link_to_account);
            safeSetFirstValue(value, "soc_change_password", ref soc_change_password);
            safeSetFirstValue(value, "soc_recover_password", ref soc_recover_password);
            safeSetFirstValue(value, "soc_affinity_format", ref  bset_affinity_format);
            safeSetFirstValue(value, "item_found_for", ref item_found_for);
            safeSetFirstValue(value, "resources_drop_format", ref resources_drop_format);
            safeSetFirstValue(value, "bset_items", ref bset_items);
            safeSetFirstValue(value, "bset_active", ref bset_active);
            safeSetFirstValue(value, "bset_passive", ref bset_passive);
            safeSetFirstValue(value, "bset_available", ref bset_available);
            safeSetFirstValue(value, "mm_battle_setup", ref mm_battle_setup);
            safeSetFirstValue(value, "account_recover", ref account_recover);
            safeSetFirstValue(value, "account_create", ref account_create);
            safeSetFirstValue(value, "account_password_change", ref account_password_change);
            safeSetFirstValue(value, "account_login", ref account_login);
            safeSetFirstValue(value, "account_unregister", ref account_unregister);
            safeSetFirstValue(value, "account_delete", ref account_delete);
            safeSetFirstValue(value, "account_register", ref account_register);
            safeSetFirstValue(value, "inv_resources", ref inv_resources);
            safeSetFirstValue(value, "inv_keyitems", ref inv_keyitems);
            safeSetFirstValue(value, "inv_gems", ref inv_gems);
            safeSetFirstValue(value, "inv_urns", ref inv_urns);
            safeSetFirstValue(value, "opt_performances", ref opt_performances);
            safeSetFirstValue(value, "opt_low_memory", ref opt_low_memory);
            safeSetFirstValue(value, "opt_buffered_scaling", ref opt_buffered_scaling);
            safeSetFirstValue(value, "opt_menu_background", ref opt_menu_background);
            safeSetFirstValue(value, "opt_lighting", ref opt_lighting);
            safeSetFirstValue(value, "opt_tile_buffering", ref opt_tile_buffering);
            safeSetFirstValue(value, "opt_advanced", ref opt_advanced);
            safeSetFirstValue(value, "opt_reset", ref opt_reset);
            safeSetFirstValue(value, "mm_social", ref mm_social);
            safeSetFirstValue(value, "soc_manage_account", ref soc_manage_account);
            safeSetFirstValue(value, "soc_manage_game", ref soc_manage_game);
            safeSetFirstValue(value, "soc_change_account", ref soc_change_account);
            safeSetFirstValue(value, "soc_friends", ref soc_friends);
            safeSetFirstValue(value, "soc_refresh", ref soc_refresh);
            safeSetFirstValue(value, "soc_message", ref soc_message);
            safeSetFirstValue(value, "soc_message_create", ref soc_message_create);
            safeSetFirstValue(value, "soc_message_pattern", ref soc_message_pattern);
            safeSetFirstValue(value, "soc_message_sentence1", ref soc_message_sentence1);
            safeSetFirstValue(value, "soc_message_sentence2", ref soc_message_sentence2);
            safeSetFirstValue(value, "soc_message_sentence3", ref soc_message_sentence3);
            safeSetFirstValue(value, "soc_manage_messages", ref soc_manage_messages);
            safeSetFirstValue(value, "credits", ref credits);
            safeSetFirstValue(value, "shutdown", ref shutdown);
            safeSetFirstValue(value, "to_title", ref to_title);
            safeSetFirstValue(value, "resume", ref resume);
            safeSetFirstValue(value, "File", ref File);
            safeSetFirstValue(value, "SaveMessage", ref SaveMessage);
            safeSetFirstValue(value, "LoadMessage", ref LoadMessage);
            safeSetFirstValue(value, "LevelUp", ref LevelUp);
            safeSetFirstValue(value, "gold", ref gold);
			RPG.Cache.initDoom2_outtaBitmap();
        }
        public static object Register_Message;
        public static string menu_accounts;
        public static string account_recover;
        public static string account_create;
        public static string account_password_change;
        public static string account_login;
        public static string account_unregister;
        public static string account_delete;
        public static string account_register;
        public static string inv_resources;
        public static string inv_keyitems;
        public static string inv_gems;
        public static string inv_urns;
        public static string mm_social;
        public static string soc_manage_account;
        public static string soc_manage_game;
        public static string soc_change_account;
        public static string soc_friends;
        public static string soc_refresh;
        public static string soc_message;
        public static string soc_message_create;
        public static string soc_message_pattern;
        public static string soc_message_sentence1;
        public static string soc_message_sentence2;
        public static string soc_message_sentence3;
        public static string soc_manage_messages;
        public static string opt_performances;
        public static string opt_low_memory;
        public static string opt_buffered_scaling;
        public static string opt_menu_background;
        public static string opt_lighting;
        public static string opt_tile_buffering;
        public static string opt_advanced;
        public static string opt_reset;
        public static string soc_fri_send_new_request;
        public static string soc_friend_list;
        public static string soc_fri_INCOMING_REQUESTS;
        public static string soc_fri_accept;
        public static string soc_fri_refuse;
        public static string soc_fri_refuse_ban;
        public static string soc_fri_FRIEND_LIST;
        public static string soc_fri_remove;
        public static string soc_fri_REQUESTS_SENT;
        public static string soc_fri_unban_user;
        public static string soc_register;
        public static string soc_link_to_account;
        public static string soc_change_password;
        public static string soc_recover_password;
        public static string pow_use_on_everyone;
        public static string pow_use_on_target;
        public static string pow_unequip;
        public static string pow_equip;
        public static string pow_desc_passive;
        public static string pow_desc_cost_format;
        public static string pow_desc_mod_format;
        public static string pow_desc_basedmg_format;
        public static string pow_desc_states;
        public static string pow_desc_specials;
        public static string pow_desc_targets_mp;
        public static string clchange_current_cristals;
        public static string clchange_required_cristals;
        public static string clchange_levelup;
        public static string clchange_equip;
        public static string clchange_unlocked_powers;
        public static string shop_how_can_i_help_you;
        public static string shop_buy_format;
        public static string shop_you_own_this_already;
        public static string shop_you_own_better_already;
        public static string shop_equip;
        public static string shop_now_has;
        public static string map_equips_format;
        public static string soc_account_create_plus;
        public static string pow_healing_skill;
        public static string pow_special_attack;
        public static string mm_battle_setup;
        public static string bset_active;
        public static string bset_passive;
        public static string bset_items;
        public static string bset_available;
        public static string bset_affinity_format;
        public static string clchange_equipped;
        public static string clchange_class_locked;
        public static string clchange_equipped_format;
        public static string resources_drop_format;
        public static string accept;
        public static string item_found_for;
        public static string insert_password;
        public static string insert_account_name;
        public static string username_or_password_invalid_message;
        public static string clickToChange;
        public static string NoChange;
        

        public static string affinity_unlock_format;
        public static string slot_unlock_format;
        public static string affinity;

        public static string crea_feedback;
        public static string feedback;

        public static string likeit;
        public static string likenum;
        public static string class_levelup_format;
        public static string class_unlocking;
        public static string class_newslot_format;
        public static string[] class_slot_types;
        public static string skillaunch;
        /// <summary>
        /// Text between an actor's name and the skill it learns on a level-up.
        /// </summary>
        public static string master_selection2;
        public static string skillfail;
        public static string specific_costumes;
        public static string generic_costumes;
        public static string standardCostume;
        public static string unknownCostume;

        public static string soc_fri_challenge;
        public static string actions;
        public static string addAction;
        public static string enemy;
        public static string priority;
        public static string removeAction;
        public static string userCondition;
        public static string targetCondition;
        public static string condition;
        public static string type;
        public static string specificResource;
        public static string always;
        public static string HP_formule;
        public static string MP_formule;
        public static string state_formule;
        public static string resource_formule;
        public static string resource;
        public static string cibo;
        public static string reagenti;
        public static string parti;
        public static string vuoto;
        public static string anime;

        public static string all_enemy;
        public static string all_friends;
        public static string dead_friend;
        public static string unic_enemy;
        public static string randomEnemy;
        public static string randomFriend;
        public static string moreRandomEnemy;
        public static string moreRandomFriends;
        public static string me;
        public static string onlineBattleResult;
        public static string onlinePointGained;
        public static string lose;
        public static string noOnlinePoint;

        public static string matchmaking;
        public static string classific;
        public static string prevPage;
        public static string nextPage;
        public static string classificUpdateTerminated;
        public static string noOpponents;
        public static string connectionError;
        public static string noNetwork;
        public static string networkSuccess;
        public static string failRequest;
        public static string networkFail;
        public static string[] feedbackFail;
        public static string mailSent;
        public static string newPassOk;
        public static string opInProgress;
        public static string[] recover;

        public static string[] stringhe_efficacia;
        public static string deals;
        public static string plain_heals;
        public static string noDamage;
        public static string unlockItem;
        public static string[] MightDesc;
        public static string[] LuckDesc;
        public static string[] CharismaDesc;
        public static string[] SkillDesc;
        public static string[] HealthDesc;
        public static string[] ConstitutionDesc;
        public static string[] ReflexDesc;
        public static string[] AgilityDesc;
        public static string[] parameter_names;
        public static string lastAddedCar;
        public static string changeCostum;
        public static string maxAffinity;
        public static string[] loading_dots;
        public static string passInsert;
        public static string passConfirm;
        public static string passRequirements;
        public static string feedInsert;
        public static string newFriend;
        public static string errorNullText;
        public static string passMatch;
        public static string duplicate;
        public static string not_connected;
        public static string not_registered;

        public static string doomstones_gained_format;
        public static string doomstones_gained_none;
        public static string accountTextNull;
        public static string scene_content_firstDownload;
        public static string scene_content_updateDownload;
        public static string scene_content_downloadSize;
        public static string scene_content_downloadNow;
        public static string scene_content_yes;
        public static string scene_content_no;
        public static string scene_content_shutdown;
        public static string scene_content_try_again_;
        public static string scene_content_try_again;
        public static string scene_content_noconnection;
        public static string[] scene_content_downloading;

        public static string enemy_number;
        public static string dead_enemy_number;
        public static string friends_number;
        public static string dead_friends_number;
        public static string members_number;
        public static string dead_members_number;
        public static string enemy_number_formule;
        public static string friend_number_formule;
        public static string member_number_formule;
        public static string dead_enemy_number_formule;
        public static string dead_friend_number_formule;
        public static string dead_member_number_formule;
        public static string[] matchmaking_versusWindow;
        public static string downloadProblem;
        public static string[] scene_content_states;
        public static string[] deleteConfirm;
        public static string opt_touchScale;
        public static string opt_touchOpacity;
        public static string opt_fullScreen;
        public static string scene_content_nospace;
        public static string opt_debug;
        public static string[] opt_forceIntegrityCheck;
        public static string[] ResignDefeat;
        public static string[] messageText;
        public static string sendMessage;
        public static string[] soc_chat;
        public static string[] soc_report_problem;
        public static string[] rpo_manage;
        public static string[] actionCondition;
        public static string[] configManage;
        public static string[] selectOpponentOptions;
        public static string elemWeakness;
        public static string cost;
        public static string[] perkArray;
        public static string[] feedbackArray;
        public static string[] ladder;
        public static string resistance;
        public static string content_cleanupretry;
        public static string tags;
        public static string registrationSuccess;
        public static string cloud_save_available;
        public static string[] cloud_save_options;
        public static string adblock_proxy;
        public static string Empty;
        public static string[] input_options;
        public static string[] account_options;
        public static string[] mail_options;
        public static string[] menu_commands;
        public static string[] beta_language_notice;
        public static string recent_battles;
        public static string autobattle;
        public static string battleback;
        public static string set_current;
        public static string battle_config;
        public static string generic_error;
        public static string[] menu_controlcenter;
        public static string menu_crowdtranslation;
        public static string clockError;
        public static string clockErrorAhead;
        public static string clockErrorBehind;
        public static string dateError;
        public static string clickToStart;
        public static string battle_recovery;
        public static string[] option_cats;
        public static string force_cloud_recovery;
        internal static string force_cloud_recovery_confirm;
        public static string force_version_check;
        public static string user_data_download_error;
        public static string[] battleResult_manage;
        public static string time;
        public static string[] socialDetail_manage;
        public static string[] categorie_perks;
        public static string[] new_season;
        public static string limit_particle;
        public static string[] adv_description;
        public static string adv_class_locked_format;
        public static string adv_buy_now_class_screen;
        public static System.Collections.Generic.Dictionary<int, string> adv_class_adj;
        public static string graphics_fixitall;
        public static string recover_local_version;
        public static string Scope;
        public static string opt_fullScaleAnimation;
        static void safeSetFirstValue(Common.LocalDictionary dic, string key, ref string variable)
        {
            string[] vs = null;
            safeSetStringArray(dic, key, ref vs);
            if (vs != null)
            {
                if (vs.Length > 0)
                {
                    variable = vs[0];
                }
            }
        }

        static void safeSetStringArray(Common.LocalDictionary dic, string key, ref string[] variable)
        {
            string[] vs;
            Console.WriteLine(dic.TryGetValue(key, out vs));
            if (vs != null) variable = vs;
        }

        public static string Font_Suffix { get; private set; } = "";
        /// <summary>
        /// How many scopes after the current one the text box lists.
        /// </summary>
        public static int Scops_Determinator;
        internal static void Load(bool pri = true)
        {
            if (pri)
            {
                vocab_dictionary =
                    Calculator.doom2_dictionarys[LocalDictionary.path_character + Vocab.language_abbrev + ".lcf"];
            }
            Vocab.ReadDoom2_Specific(
                Calculator.doom2_dictionarys[LocalDictionary.path_character + Vocab.language_abbrev + ".lcf"]);
            Vocab.Update(
                  Calculator.doom2_dictionarys[LocalDictionary.path_character + Vocab.language_abbrev + ".lcf"]);
            Vocab.clockErrorAhead = Vocab.clockError + Vocab.clockErrorAhead;
            Vocab.clockErrorBehind = Vocab.clockError + Vocab.clockErrorBehind;
        }

        private static void ReadDoom2_Specific(LocalDictionary vocab_ita_dictionary)
        {
            Vocab.Scopes = new string[] { "" };
            safeSetStringArray(vocab_ita_dictionary, "Scopes", ref Vocab.Scopes);
            float icon_x = 60;
            int current_indx = 0;
            int len = Vocab.Scopes.Length;
            bool found_scope = false;
            for (int i = 0; i < Vocab.Scopes.Length; i++)
            {
                if (Vocab.Scope == Vocab.Scopes[i])
                {
                    current_indx = i;
                    found_scope = true;
                }
                Text_Box.shared_Scopes[Vocab.Scopes[i]] = TextureLoader.LoadTexture_UI(@"Graphics/Emoji/" + Vocab.Scopes[i]);
                Text_Box.shared_Scopes[Vocab.Scopes[i]].Height = 25;
                Text_Box.shared_Scopes[Vocab.Scopes[i]].Width = 25;
                {
                    Text_Box.XY_CopyRight.Add(icon_x);
                    Text_Box.XY_CopyRight.Add((75));
                }
                icon_x = icon_x + 19;
                if (Vocab.Scops_Determinator + i > icon_x + 19) break;
            }
            TextureLoader.cleanUpContentManager("copyright_icons");
            if (Vocab.Scopes.Length > 0 && !found_scope)
            {
                Vocab.Scope = Vocab.Scopes[0];
            }
            for (int i = current_indx; i <= current_indx + Vocab.Scops_Determinator; i++)
            {
                Text_Box.XY_CopyRight.Add(icon_x);
                Text_Box.XY_CopyRight.Add((75));
                if (i >= len)
                {
                    Text_Box.Scopes.Add("none");
                }
                else
                {
                    Text_Box.Scopes.Add(Vocab.Scopes[i]);
                }
                icon_x = icon_x + 19;
            }
            safeSetStringArray(vocab_ita_dictionary, "achi", ref Vocab.achi);
            safeSetStringArray(vocab_ita_dictionary, "achi_descr", ref Vocab.achi_descr);
            for (int i = 0; i < RPG.Achievements.message.Length; i++)
            {
                RPG.Achievements.message[i] = Vocab.achi[i];
                RPG.Achievements.description[i] = Vocab.achi_descr[i];
            }
            safeSetStringArray(vocab_ita_dictionary, "charName", ref Vocab.charName);
            safeSetStringArray(vocab_ita_dictionary, "stringhe_efficacia", ref Vocab.stringhe_efficacia);
            safeSetFirstValue(vocab_ita_dictionary, "affinity", ref Vocab.elemWeakness);
            safeSetFirstValue(vocab_ita_dictionary, "affinity", ref Vocab.affinity);

            safeSetStringArray(vocab_ita_dictionary, "soc_report_problem", ref Vocab.soc_report_problem);
            safeSetStringArray(vocab_ita_dictionary, "matchmaking_versusWindow", ref Vocab.matchmaking_versusWindow);
            safeSetStringArray(vocab_ita_dictionary, "adv_description", ref Vocab.adv_description);
            safeSetFirstValue(vocab_ita_dictionary, "tags", ref Vocab.tags);
            safeSetStringArray(vocab_ita_dictionary, "ladder", ref Vocab.ladder);
            safeSetStringArray(vocab_ita_dictionary, "register_message", ref Vocab.messageText);
            safeSetStringArray(vocab_ita_dictionary, "feedback", ref Vocab.feedbackArray);

            safeSetStringArray(vocab_ita_dictionary, "perkArray", ref Vocab.perkArray);
            safeSetFirstValue(vocab_ita_dictionary, "Causes", ref Vocab.Causes);

            recover = new string[] { "\\cT[1]Invio", "\\cS[2]Elimina" };
            safeSetStringArray(vocab_ita_dictionary, "recover", ref recover);

            safeSetStringArray(vocab_ita_dictionary, "deleteConfirm", ref deleteConfirm);

            safeSetStringArray(vocab_ita_dictionary, "class_slot_types", ref class_slot_types);

            safeSetStringArray(vocab_ita_dictionary, "ResignDefeat", ref ResignDefeat);


            safeSetStringArray(vocab_ita_dictionary, "new_season", ref new_season);

            safeSetStringArray(vocab_ita_dictionary, "mail_options", ref mail_options);

            safeSetStringArray(vocab_ita_dictionary, "menu_commands", ref menu_commands);

            safeSetStringArray(vocab_ita_dictionary, "beta_language_notice", ref beta_language_notice);



            safeSetStringArray(vocab_ita_dictionary, "actionCondition", ref actionCondition);

            safeSetStringArray(vocab_ita_dictionary, "selectOpponentOptions", ref selectOpponentOptions);


            safeSetStringArray(vocab_ita_dictionary, "scene_content_states", ref scene_content_states);


            safeSetStringArray(vocab_ita_dictionary, "matchmaking_options", ref configManage);
            safeSetStringArray(vocab_ita_dictionary, "userscreen_options", ref rpo_manage);

            safeSetStringArray(vocab_ita_dictionary, "soc_chat", ref soc_chat);

            Vocab.safeSetStringArray(vocab_ita_dictionary, "option_cats", ref Vocab.option_cats);

            Vocab.safeSetFirstValue(vocab_ita_dictionary, "class_newslot_format", ref Vocab.class_newslot_format);
            Vocab.safeSetStringArray(vocab_ita_dictionary, "categorie_perks", ref Vocab.categorie_perks);

            Vocab.safeSetStringArray(vocab_ita_dictionary, "MightDesc", ref Vocab.MightDesc);
            Vocab.safeSetStringArray(vocab_ita_dictionary, "LuckDesc", ref Vocab.LuckDesc);
            Vocab.safeSetStringArray(vocab_ita_dictionary, "CharismaDesc", ref Vocab.CharismaDesc);
            Vocab.safeSetStringArray(vocab_ita_dictionary, "SkillDesc", ref Vocab.SkillDesc);
            Vocab.safeSetStringArray(vocab_ita_dictionary, "HealthDesc", ref Vocab.HealthDesc);
            Vocab.safeSetStringArray(vocab_ita_dictionary, "ConstitutionDesc", ref Vocab.ConstitutionDesc);
            Vocab.safeSetStringArray(vocab_ita_dictionary, "ReflexDesc", ref Vocab.ReflexDesc);
            Vocab.safeSetStringArray(vocab_ita_dictionary, "AgilityDesc", ref Vocab.AgilityDesc);
            Vocab.safeSetStringArray(vocab_ita_dictionary, "new_season", ref Vocab.new_season);
            Vocab.safeSetStringArray(vocab_ita_dictionary, "loading_dots", ref Vocab.loading_dots);
            Vocab.safeSetStringArray(vocab_ita_dictionary, "feedback_fail", ref Vocab.feedbackFail);
            Vocab.safeSetStringArray(vocab_ita_dictionary, "recover", ref Vocab.recover);
            Vocab.safeSetStringArray(vocab_ita_dictionary, "battleResult_manage", ref Vocab.battleResult_manage);
            Vocab.safeSetStringArray(vocab_ita_dictionary, "animations", ref Vocab.battleResult_manage);

            Vocab.safeSetStringArray(vocab_ita_dictionary, "scene_content_downloading", ref Vocab.scene_content_downloading);


            Vocab.safeSetStringArray(vocab_ita_dictionary, "input_options", ref Vocab.input_options);


            Vocab.safeSetStringArray(vocab_ita_dictionary, "account_options", ref Vocab.account_options);

            Vocab.safeSetStringArray(vocab_ita_dictionary, "socialDetail_manage", ref Vocab.socialDetail_manage);
            Vocab.safeSetStringArray(vocab_ita_dictionary, "cloud_save_options", ref Vocab.cloud_save_options);
            Vocab.safeSetStringArray(vocab_ita_dictionary, "battleResult_manage", ref Vocab.battleResult_manage);

        }
    }

    /// <summary>
    /// The localised dictionaries by content path; each is read from its .lcf file on first use.
    /// </summary>
    static class Calculator
    {
        internal static readonly Dictionaries doom2_dictionarys = new Dictionaries();

        internal sealed class Dictionaries : Dictionary<string, LocalDictionary>
        {
            public new LocalDictionary this[string path]
            {
                get
                {
                    LocalDictionary d;
                    if (!TryGetValue(path, out d))
                        using (BinaryReader r = new BinaryReader(RPG.FileTools.Content.OpenStreamRead(path)))
                            Add(path, d = new LocalDictionary(r));
                    return d;
                }
            }
        }
    }
}
