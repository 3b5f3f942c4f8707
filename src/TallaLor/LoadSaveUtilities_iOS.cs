using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Microsoft.Xna.Framework.Media;
using Vector2 = Microsoft.Xna.Framework.Vector2;

using SsgLibrary;
using Flurry;

namespace TallaLor
{
	sealed partial class LoadSaveUtilities
	{
		#region Fields and Properties
        public static RPG.BGM last_bgm = null;
        public static RPG.BGS last_bgs = null;

        /// <summary>
        /// Indica se se sta scaricando un salvataggio dal cloud.
        /// </summary>
        public static bool downloading_web = false;

        /// <summary>
        /// Indica se se sta scaricando il tempo ultimo tempo di salvataggio dal cloud.
        /// </summary>
        public static bool waiting_for_web_save_time = false;

        /// <summary>
        /// Indica se c'? un nuovo salvataggio disponibile sul cloud.
        /// </summary>
        public static bool new_save_available_on_cloud = false;

        static string _local_save_file = null;

        /// <summary>
        /// Indica se non c'? nessun salvataggio n? sul cloud n? localmente.
        /// </summary>
        public static bool save_not_available_at_all = false;

		private static string temp_save_file
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Paths.SAVES + "/" + HBTemp.selected_player_id + "-" + HBTemp.selected_saveslot + "-temp.sav";
			}
		}
		private static string safe_save_file
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Paths.SAVES + "/" + HBTemp.selected_player_id + "-" + HBTemp.selected_saveslot + "-safe.sav";
			}
		}

		public static string local_save_file
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (_local_save_file == null)
				{
					if (Flags.data_base.data_version == Flags.cur_game_version)
						return Paths.SAVES + "/" + HBTemp.selected_player_id + "-" + HBTemp.selected_saveslot + ".sav";
					else
						return Paths.SAVES + "/" + HBTemp.selected_player_id + "-" + HBTemp.selected_saveslot + "_old.sav";
				}
				else
					return _local_save_file;
			}
		}

		/// <summary>
		/// Tempo dell'ultimo salvataggio nel Web. Serve per sapere se c'? un salvataggio nuovo da sincronizzare.
		/// </summary>
		internal static SaveBlobParams? last_web_save_date
        {
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { HBTemp.last_web_save_date = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Chiamato quando i salvataggi devono essere aggiornati.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        internal static void refresh_save_time()
		{
			waiting_for_web_save_time = true;
			// Devo rileggere il tempo ultimo salvataggio nel Web.
			HBTemp.last_web_save_date = null;
			if (HBTemp.mayUseWeb())
			{
				try
				{
					SsgLibraryAPI.getSaveTimeScheduled(scheduled_refresh_cloud_time_completed);
				}
				catch (Exception e)
				{
					waiting_for_web_save_time = false;
					// Visualizzare l'avviso del problema sullo schermo.
					Messages_Manager.ShowErrorMessage(e.Message);
				}
			}
			else
				waiting_for_web_save_time = false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        private static void scheduled_refresh_cloud_time_completed(bool success, ProcedureData data)
		{
			waiting_for_web_save_time = false;

			if (success)
			{
				if (data != null)
				{
					if (data.getObject() is SaveBlobParams[])
					{
						SaveBlobParams[] dates = data.getObject() as SaveBlobParams[];
						{
							if (dates.Length > 0)
								HBTemp.last_web_save_date = dates[0];
						}
					}
				}
			}

			RefreshLocalSaveTimes();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void error_safe_send_corrupted_to_cloud(string content)
		{
			if (!Globals.game_message.busy)
				Encryption.SaveFile(local_save_file, Encoding.UTF8.GetBytes(content));
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void error_retry_callback(int choice)
		{
		}

		/// <summary>
		/// Chiamato quando il giocatore conferma la riscrittura di un salvataggio reputato corrotto.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public static void onSlotChanged(bool changed)
		{
#if IOS
			backup_saves();
#endif

			Globals.flag_save = true;
			Flags.data_base.data_version = Flags.cur_game_version;
			if (changed && Flags.data_base.main_actor_id > 0)
				Flags.data_base.main_actor_id = 3;
			Globals.game_options.apply();

            Flurry.Analytics.iOS.Flurry.LogEvent("GameExonerated");

            Globals.total_botton_pushed = 0;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplySaveTime(ProcedureData data)
        {
			if (data != null)
			{
				if (data.getObject() is SaveBlobParams[])
				{
					SaveBlobParams[] dates = data.getObject() as SaveBlobParams[];
					{
						if (dates.Length == 3)
						{
							HBTemp.local_save_date[0] = dates[0];
							HBTemp.local_save_date[1] = dates[1];
							HBTemp.local_save_date[2] = dates[2];
						}
					}
				}
			}
			else if (HBTemp.selected_saveslot.HasValue)
			{
				// Nessun dato dal server: vale la data del file locale dello slot selezionato.
				FileInfo file = new FileInfo(local_save_file);
				HBTemp.local_save_date[HBTemp.selected_saveslot.Value] = file.Exists ? new SaveBlobParams(HBTemp.selected_saveslot.Value, file.Length, file.LastWriteTimeUtc) : (SaveBlobParams?)null;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RefreshLocalSaveTimes()
        {
			int slot = HBTemp.selected_saveslot ?? 0;
			for (int i = 0; i < Globals.SLOT_COUNT; i++)
			{
				HBTemp.selected_saveslot = i;
				LoadSaveUtilities.ApplySaveTime(null);
			}
			HBTemp.selected_saveslot = slot;
		}

		/// <summary>
		/// Elimina il salvataggio di uno slot.
		/// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void delete_game_slot(int slot)
		{
			string file_path = Paths.SAVES + "/" + HBTemp.selected_player_id + "-" + slot + ".sav";
			string safety_shield = Paths.SAVES + "/" + HBTemp.selected_player_id + "-" + slot + "-safe.sav";

			if (File.Exists(safety_shield)) // difesa errore iOS
				File.Delete(safety_shield);
			if (File.Exists(file_path))
				File.Delete(file_path);

			HBTemp.local_save_date[slot] = null;

			Globals.play_se(Curfew.get_decide_sound(), 100, 100);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void copy(string source, string destination)
        {
			File.WriteAllBytes(destination, File.ReadAllBytes(source));
        }

		/// <summary>
		/// Carica il gioco da uno slot.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void load_game_slot(int slot)
		{
			Globals.play_se(Curfew.get_decide_sound(), 100, 100);
			HBTemp.selected_saveslot = slot;
			LoadSaveUtilities.load(local_save_file);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void on_save_downloaded(bool success, ProcedureData data)
		{
			downloading_web = false;
			LoadSaveUtilities.last_web_save_date = null;

			if (success)
			{
				if (data != null)
				{
					if (data.getObject() is string)
					{
						// Se ricevo una stringa vuol dire che ? stata usata una nuova connessione, che era parte del protocollo 2.0.1
						// Sapendo che adesso ? stato corretto, se mai mi capita una stringa la scarto e preferisco il file.
					}
					else if (data.getObject() is byte[])
					{
						byte[] content = data.getObject() as byte[];
						File.WriteAllBytes(local_save_file, content);
					}

					// Aggiorno la data dell'ultimo salvataggio online
					if (data.getObject(2) is SaveBlobParams)
						HBTemp.last_web_save_date = (SaveBlobParams)(data.getObject(2));
				}
			}
			RefreshLocalSaveTimes();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        public static void getSaveTimeCompleteForced(bool success, ProcedureData data)
        {
			if (success)
			{
				if (data != null)
				{
					if (data.getObject() is SaveBlobParams[])
					{
						SaveBlobParams[] dates = data.getObject() as SaveBlobParams[];
						{
							if (dates.Length > 0)
							{
								// Setto a scopo informativo nelle opzioni
								HBTemp.last_web_save_date = dates[0];
								file_where_overwrite = local_save_file;

								string s;
								if (HBTemp.mayUseWeb() && (HBTemp.hasLocalSaveFile() && HBTemp.hasWebSaveFile())) // solo se non ho superato i 25MB
								{
									if (HBTemp.local_save_date[HBTemp.navto_misc_toplevel] > HBTemp.last_web_save_date.Value.w)
									{
										// Local more recent, upload to web
										user_override_save_direction = 1;
										s = Strings.UI.overwrite_with_local_saves_confirmation_message + "\n" + Strings.UI.cloud_saves_time + ": " + HBTemp.last_web_save_date.Value.w;
										Messages_Manager.EnqueueMessage(new List<string>() { s }, 0, Messages_Manager.CloseMode.UserClose,
											new string[]
											{
												Strings.UI.instruction_overwrite_with_local_saves,
												Strings.Menu_Commands.Cancel.Replace("\\c[3]", "").Replace("\\c[4]", "")
											},
											overwriteSaveChoiceMade);
									}
									else if (HBTemp.local_save_date[HBTemp.navto_misc_toplevel] < HBTemp.last_web_save_date.Value.w)
									{
										// Web more recent, download to local
										user_override_save_direction = 2;
										s = Strings.UI.overwrite_with_cloud_saves_confirmation_message + "\n" + Strings.UI.local_saves_time + ": " + HBTemp.local_save_date[HBTemp.navto_misc_toplevel];
										Messages_Manager.EnqueueMessage(new List<string>() { s }, 0, Messages_Manager.CloseMode.UserClose,
											new string[]
											{
												Strings.UI.instruction_overwrite_with_cloud_saves,
												Strings.Menu_Commands.Cancel.Replace("\\c[3]", "").Replace("\\c[4]", "")
											},
											overwriteSaveChoiceMade);
									}
								}
							}
						}
					}
				}
			}
		}

		#region forced download overwriting currently selected save
		/// <summary>
		/// 1 = local to web; 2 = web to local.
		/// </summary>
		static int user_override_save_direction = 0;
		static string file_where_overwrite;

		[MethodImpl(MethodImplOptions.NoInlining)]
        private static void overwriteSaveChoiceMade(int choice)
		{
			if (choice == 0)
			{
				// Overwrite web
				if (user_override_save_direction == 1)
					update_cloud_save();
				// Overwrite local
				else if (user_override_save_direction == 2)
				{
					downloading_web = true;
					SsgLibraryAPI.getSaveDataScheduled(HBTemp.selected_player_id, HBTemp.selected_saveslot, on_save_downloaded);
				}

				int? slot = HBTemp.selected_saveslot;
				if (slot.HasValue)
				{
					// Backup file to save
					HBTemp.local_save_date[slot.Value] = HBTemp.last_web_save_date;
					if (File.Exists(file_where_overwrite) && user_override_save_direction == 1)
						copy(local_save_file, file_where_overwrite + ".old");
				}
			}
			user_override_save_direction = 0;
			file_where_overwrite = "";
		}
        #endregion

        /// <summary>
        /// Verr? invocato ogni qual volta aggiorni un salovataggio.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void getSaveTimeCompleteForSlotChange(bool success, ProcedureData data)
		{
			if (success)
			{
				if (data != null)
				{
					if (data.getObject() is SaveBlobParams[])
					{
						SaveBlobParams[] dates = data.getObject() as SaveBlobParams[];
						{
							if (dates.Length > 0)
							{
								// Setto a scopo informativo nelle opzioni
								HBTemp.last_web_save_date = dates[0];
								file_where_overwrite = local_save_file;

								string s;
								if (HBTemp.mayUseWeb() && (HBTemp.hasLocalSaveFile() && HBTemp.hasWebSaveFile())) // solo se non ho superato i 25MB
								{
									if (HBTemp.local_save_date[HBTemp.navto_misc_toplevel] > HBTemp.last_web_save_date.Value.w)
									{
									// Local more recent, upload to web
									user_override_save_direction = 1;
									string overwrite_with_local_saves_confirmation_message = // la traduzione non viene ancora
																							 // riconosciuta per via del namespece privo del default file
										@"Do you wish to overwrite last cloud save file with current one?";
										s = overwrite_with_local_saves_confirmation_message + "\n" + Strings.UI.cloud_saves_time + ": " + HBTemp.last_web_save_date.Value.w;
										Messages_Manager.EnqueueMessage(new List<string>() { s }, 0, Messages_Manager.CloseMode.UserClose,
											new string[]
											{
												Strings.UI.instruction_overwrite_with_local_saves,
												Strings.Menu_Commands.Cancel.Replace("\\c[3]", "").Replace("\\c[4]", "")
											},
											overwriteSaveChoiceMade);
									}
									else if (HBTemp.local_save_date[HBTemp.navto_misc_toplevel] < HBTemp.last_web_save_date.Value.w)
									{
										// Web more recent, download to local
										user_override_save_direction = 2;
										string overwrite_with_web_save_confirmation_message =
											@"Your current save appears to be worse than the one on cloud. Do you wish to overwrite it?";
										s = overwrite_with_web_save_confirmation_message + "\n" + Strings.UI.local_saves_time + ": " + HBTemp.local_save_date[HBTemp.navto_misc_toplevel];
										Messages_Manager.EnqueueMessage(new List<string>() { s }, 0, Messages_Manager.CloseMode.UserClose,
											new string[]
											{
												Strings.UI.instruction_overwrite_with_cloud_saves,
												Strings.Menu_Commands.Cancel.Replace("\\c[3]", "").Replace("\\c[4]", "")
											},
											overwriteSaveChoiceMade);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Backup di sicurezza su Web. Non ? parte delle procedure, per cui serve forzarlo esternamente; comunque non travasa in locale.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void update_cloud_save()
		{
			if (File.Exists(local_save_file))
			{
                // Aggiornare dati di Flurry Analytics
                Dictionary<string, string> Params = new Dictionary<string, string>();
                Params["PlayerAge"] = Convert.ToString(Flags.data_base.player_age);
                switch (Flags.data_base.main_actor_id)
                {
                    case 1:
                        Params["PlayerGender"] = Gender.MALE.ToString();
                        break;
                    case 2:
                        Params["PlayerGender"] = Gender.FEMALE.ToString();
                        break;
                    case 3:
                        Params["PlayerGender"] = Gender.OTHER.ToString();
                        break;
                }
                Params["GameEvent.SelfSwitchId"] = Convert.ToString(Flags.event_data != null && Flags.event_data.Count > 0 ? Flags.event_data[Flags.event_data.Count - 1].min : 0);
                Params["DungeonLevel"] = Convert.ToString(Flags.data_system.current_world_depth);
                Params["DungeonIndex"] = Convert.ToString(Globals.game_map._map_id);
                Params["ExecutionTime"] = Convert.ToString(DateTime.Now);

                Flurry.Analytics.iOS.Flurry.LogEvent(Flags.data_base.player_id, Params);

				"Uploading save to cloud...".print();

				try
				{
					SsgLibraryAPI.storeSaveDataScheduled(false, HBTemp.selected_player_id, HBTemp.selected_saveslot, uploadComplete);
				}
				catch (Exception e)
				{
					// Visualizzare l'avviso del problema sullo schermo.
					Messages_Manager.ShowErrorMessage(e.Message);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void backup_saves()
		{
			bool may_upload = HBTemp.mayUseWeb() && HBTemp.userRegularlyLogged();

			if (may_upload)
				update_cloud_save();
			else
				"Inconsistent save state: not uploading to server".print();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        public static void save_temp()
        {
			if (HBTemp.selected_player_id == IAPManager.pids.UNLIMITED_SAVE)
			{
				if (last_bgm != null)
                {
					RPG.BGM bgm = new RPG.BGM();
					if (last_bgm != null && last_bgm.name != "" && last_bgm.name != "None")
					{
						bgm.name = last_bgm.name;
						bgm.stop();
						bgm.name = "";
					}
					new RPG.BGM(bgm.name, last_bgm.volume, last_bgm.pitch).play();
				}

				if (last_bgs != null)
                {
					RPG.BGS bgs = new RPG.BGS();
					if (last_bgs != null && last_bgs.name != "" && last_bgs.name != "None")
					{
						bgs.name = last_bgs.name;
						bgs.stop();
						bgs.name = "";
					}
					new RPG.BGS(bgs.name, last_bgs.volume, last_bgs.pitch).play();
				}
			}

			Globals.updateGameTime();

			string save_file = Paths.SAVES + "/" + HBTemp.selected_player_id + "-" + HBTemp.selected_saveslot + "-temp.sav";

			Temp_Save temp_data = new Temp_Save();
			temp_data.store();

			if (File.Exists(save_file))
				File.Delete(save_file);

			Encryption.SaveFile(save_file, Resources.loadState());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        public static void save_safe()
        {
			string save_file = Paths.SAVES + "/" + HBTemp.selected_player_id + "-" + HBTemp.selected_saveslot + "-safe.sav";
			string save_data = Globals.convert("Processing new data backup...");

			if (File.Exists(save_file))
				File.Delete(save_file);

			int len = Encoding.UTF8.GetByteCount(save_data);
			byte[] bytes = new byte[len + 4];
			bytes[0] = (byte)((len & 0xFF000000) >> 24);
			bytes[1] = (byte)((len & 0x00FF0000) >> 16);
			bytes[2] = (byte)((len & 0x0000FF00) >> 8);
			bytes[3] = (byte)( len & 0x000000FF);

			Encoding.UTF8.GetBytes(save_data, 0, save_data.Length, bytes, 4);

			Encryption.SaveFile(save_file, bytes);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void uploadComplete(bool success, ProcedureData data)
		{
			if (data != null)
			{
				if (data.getObject() is SaveBlobParams[])
				{
					SaveBlobParams[] dates = data.getObject() as SaveBlobParams[];
					{
						if (dates.Length > 0)
						{
							// Setto a scopo informativo
							HBTemp.last_web_save_date = dates[0];
							int? slot = HBTemp.selected_saveslot;
							if (slot.HasValue)
								HBTemp.local_save_date[slot.Value] = HBTemp.last_web_save_date;
						}
					}
				}
			}
		}

		/// <summary>
		/// Azzera i dati di gioco in memoria.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void clear()
		{
			$"clearing save data & flags from mem".print();

			Flags.clear_flags();
			Flags.reset();
			Curfew.reset();

			Messages_Manager.EnqueueMessage(new List<string>() { Strings.Menu_Commands.Saved }, 0, Messages_Manager.CloseMode.AutoClose, null, new Action<int>(x => "Loaded".print()));
			Globals.autosave();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        public static void start_new_game()
		{
			Globals.rangen = new System.Random((int)DateTime.Now.Ticks);

			Globals.game_switches = new Game_Switches();
			Globals.game_variables = new Game_Variables();
			Globals.game_self_switches = new Game_SelfSwitches();
			Globals.game_actors = new Game_Actors();
			Globals.game_party.initialize();
			Globals.game_variables[1] = 1;
			Globals.game_variables[2] = 2;

			Flags.data_base.main_actor_id = 0;
			Flags.data_base.listOfferVisible = false;

			Globals.game_party.add_actor(1);
			Game_Actor gp = Globals.game_actors[1];
			gp._name = "[N 1] Lucas";
			gp.change_level(Globals.hero_base_level, false);
			Globals.game_party.add_actor(2);
			gp = Globals.game_actors[2];
			gp._name = "[N 2] Ben";
			gp.change_level(Globals.hero_base_level, false);

			Globals.game_system = new Game_System();
			Game_Party.MAX_MEMBERS = 6 - (HBTemp.isEducationalGoalOrEvaluationAccount() ? 0 : 0);
			Globals.game_party.actors.Clear();
			Globals.game_party.add_actor(1);
			Globals.game_party.add_actor(2);

			Globals.game_map = new Game_Map();

			Globals.game_map.width = 0;
			Globals.game_map.height = 0;

			Flags.clear_flags();
			Flags.reset();
			Curfew.reset();

			Globals.picz = new List<Game_Picture>(new Game_Picture[100]);

			Globals.game_player.reset();
			Flags.data_system.reload_tileset_id = false;

			HBTemp.selected_player_id = IAPManager.pids.UNLIMITED_SAVE;
			HBTemp.selected_saveslot = 0;
			Globals.encounter_odds = 0;
			Globals.escape_odds = 0;
			Globals.victory_reward = 0;

			Flags.data_base.data_version = Flags.cur_game_version;
			Start_Map_Controller.autoSetMap();

			Globals.startPlaysessionTimer();

#if IOS
			Temp_Save.unmarkCurrentSaveFileAsCorrupted();
#endif
		}

		/// <summary>
		/// Carica un salvataggio dal cloud o da locale.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void load_complete(string fn)
		{
			Globals.last_autosave_time = DateTime.Now;
			Globals.campaign_start_time = DateTime.Now;

			Flags.data_base.player_id = HBTemp.getWebProfileName();

#if !__FORCE_TEP__
			if (HBTemp.isEducationalGoalOrEvaluationAccount() || HBTemp.isNotLogged())
			{
				Flags.data_base.player_id = "Anonymous";
				Flags.data_base.player_age = 19;
				Flags.data_base.main_actor_id = 1;
			}
			else
#endif
			{
				if (Flags.data_base.main_actor_id <= 0)
				{
					Messages_Manager.EnqueueMessage(new List<string>() { Strings.UI_49.I_Is_John_Or_Jane_.Replace("{0}", Flags.data_base.player_id) }, 60, Messages_Manager.CloseMode.AutoClose,
						new string[]
						{
								Strings.UI_49.Im_John_,
								Strings.UI_49.Im_Jane_
						},
						new System.Action<int>(id =>
						{
							Flags.data_base.main_actor_id = id == 1 ? 3 : 4;

							Messages_Manager.EnqueueMessage(new List<string>() { Strings.UI_49.I_See.Replace("{0}", Flags.data_base.player_id) }, 60, Messages_Manager.CloseMode.AutoClose,
								new string[]
								{
									Strings.Menu_Commands.Yes.Replace("\\c[1]", "").Replace("\\c[2]", ""),
									Strings.Menu_Commands.No.Replace("\\c[1]", "").Replace("\\c[2]", "")
								},
								new Action<int>(reply =>
								{
									if (reply == 0)
										Flags.data_base.player_id = "no_name";
								}));
						})
					);
				}
			}

			Globals.encounter_odds = 0;
			Globals.escape_odds = 0;
			Globals.victory_reward = 0;

			// Ricarica musica di sistema

			Globals.game_options.apply();

			var keep_music = HBTemp.selected_player_id == IAPManager.pids.UNLIMITED_SAVE;
			if (keep_music)
				Music.pye = System.Int32.MaxValue * 2L - 1;

			SoundHelper.bgm_fadeout(0.200);
			Flags.reset();
			Curfew.reset();
			bool music_idled = true;
			if (!Globals.isSamplePlayingInSong())
				music_idled = false;
			if (music_idled)
				Music.reset();
			else
				MediaPlayer.Volume = 0;
			Curfew.play_appointed_bgm();
			if (music_idled)
				Music.bootstrap();
			SoundHelper.bgs_fadeout(100);
			Curfew.play_appointted_bgs();

			#region Ripristino navigazione
			HBTemp.flags_reinstated = true;
			FromScene scene = FromScene.NotSet;
			Cold_Reboot crbt = null;
			Scene_Map scn = null;
			if (Flags.bgm_skip_play == 0 && Flags.small_gui == null)
			{
				scene = HBTemp.game_resumed_from;

				if (scene != FromScene.Title && scene != FromScene.Menu && Flags.data_system.fading_out)
				{
					Globals.Graphics.fade_movement *= -1;
					Flags.data_system.romu_finished = true;
				}

				if (scene == FromScene.Menu || scene == FromScene.Pause || scene == FromScene.Event)
				{
					scn = Globals.scene as Scene_Map;

					crbt = (scene == FromScene.Menu || scene == FromScene.Pause) ?
						Flags.menuLoadGameWaitdataInFlags()
						: (scene == FromScene.Event ? Flags.eventLoadGameWaitdataInFlags() : null);
				}
				else
					Flags.menu_crbt_wait = null;

				if (Globals.game_map == null)
					"Navigation error: no active map".print();

				if (scene != FromScene.Title && Globals.game_map != null && Flags.world_event_data == null)
				{
					if (Iteration.active_slot >= 0)
					{
						Iteration.events[Iteration.active_slot] = Globals.game_map.events.Values;
						Iteration.refreshed[Iteration.active_slot] = 0;
						Iteration.done[Iteration.active_slot] = 0;

						Globals.game_map.screen = new Game_Screen();
					}
				}
				else
				{
					Iteration.reset();
				}

				if (scene == FromScene.Title)
				{
					Flags.world_event_data = null;
					Flags.menu_crbt_wait = null;
					Flags.event_crbt_wait = null;
				}
				else if (crbt != null && scn != null)
				{
					Flags.pending_cold_reboot_wait(crbt);

					scn.callbackAfterReturn = Sheets.script0_instantiated_child_wait.arm();
					scn.fromSceneCardinalAction = HBTemp.game_resumed_from;

					// scene ? la scena dopo cui eseguire un'azione al ritorno sulla mappa corrente
					scn.globalMapReturnHistoryHelper = Globals.mapStartPositionBehaviour();
					Flags.world_event_data = null;
				}

				LoadSaveUtilities.user_override_save_direction = 0;
				Iteration.active_slot = -1;
				Iteration.setupEventUpon(Iteration.active_slot);
			}

			#endregion

			HBTemp.LastLoadedSaveSlot = HBTemp.selected_saveslot;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void begin_loading(string fn)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void clear_slot(int slot)
		{
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void continue_loading()
        {
			HBTemp.selected_player_id = IAPManager.pids.UNLIMITED_SAVE;

			string file_path;
			if (!HBTemp.hasLocalSaveFile())
				file_path = temp_save_file;
			else
				file_path = local_save_file;

			$"load save from {file_path}".print();

			byte[] nothingHad = null;
			string path_for_classic_loading = HBTemp.hasNewer7kLocalSaveFile() ? temp_save_file : local_save_file;
			bool proceed = (
				   DataManagement.t.Has(1)
					&& (
						HBTemp.local_save_date[HBTemp.selected_saveslot ?? 0] == null
						&& HBTemp.last_web_save_date == null
						|| (
							!File.Exists(path_for_classic_loading)
							|| (nothingHad = File.ReadAllBytes(path_for_classic_loading)) == null
							|| nothingHad.Length <= 0x20
							|| !DataManagement.t.available(nothingHad)
						)
					)
				);

			if (proceed)
			{
				string error_message = Strings.UI.save_file_not_exists;
				bool can_autosave = true, noMessage = false;

				System.Action<int> err;
				Messages_Manager.EnqueueMessage(new List<string>() { error_message + (noMessage ? "" :
					"\n\n" + Strings.UI.create_a_new_save_file
					+ "\n" + (can_autosave ? "" : Strings.UI.text_sheet_will_not_be_updated_automatically)) }, 10, Messages_Manager.CloseMode.AutoClose,
				noMessage ? null : new string[]
				{
							Strings.Menu_Commands.Yes.Replace("\\c[1]", "").Replace("\\c[2]", ""),
							Strings.Menu_Commands.No.Replace("\\c[1]", "").Replace("\\c[2]", "")
				},
				err = (int x) =>
				{
					if (x == 0)
					{
						Globals.game_options.apply();
						HBTemp.prepared_gc_session = new Globals.Impl_Cold_Reboot(null);

						{
							var hb = HBTemp.prepared_gc_session;

							var ns = HBTemp.navto_misc(HBTemp.navto_misc_toplevel, HBTemp.navto_misc_toplevel);
							var ns2 = ns.get_node(Flags.data_system.setupIncompleteAtFirstByte());

							hb.type_of_scene = Flags.data_system.setupIncompleteAtFirstByte();

							hb.for_example_player_name = Flags.data_base.player_id;
							hb.for_example_player_lv = Flags.data_base.hero_level;
							hb.bytesafter_player_level = DataManagement.t.length();

							hb.for_example_player_earning = Flags.data_base.collection_file_version * 10 + Globals.game_options._difficulty;

							hb.header_header_length = new byte[] { (byte)'H', (byte)'B' }.Length;
							hb.for_example_world_depth = Flags.data_system.current_world_depth;

							hb.for_example_element_id = Flags.world != null ? Flags.world.sst : (-1);

							hb.for_example_controls_type = Globals.Input.favoriteInput;
							hb.for_example_controls_lang = Vocab.lang;

							HBTemp.game_resumed_from = FromScene.Event;

							hb.bytesafter_current = DataManagement.t.currentIndex();
							hbDataTemp.store_player_level(hb);

							{
								Flags.data_system.main_atlas_id = (byte)Flags.data_system.main_atlas_id;
								DataManagement.t.StoreInt32((Int32)Flags.data_system.main_atlas_id);
							}

							Flags.flagErasedSaveStartNewGame = false;
							Flags.data_system.autosave_page = 0;

							Cold_Boot.some_entry_point = 1;
							HBTemp.prepared_gc_session.beginToSkipMenu();
						}

						Globals.navigationReloadFlags(0);

						Globals.needs_reload = true;
					}
				});
			}
			else
			{
				proceed = true;
				if (File.Exists(local_save_file) && File.Exists(temp_save_file))
				{
					FileInfo ffs = new FileInfo(local_save_file), ftmp = new FileInfo(temp_save_file);
					if (ftmp.Exists && ffs.Exists)
					{
						"Inconsistent save state: local save checked to ffs and invisible to temp and older to backup".print();
						if (HBTemp.last_web_save_date != null
						&& HBTemp.local_save_date[HBTemp.navto_misc_toplevel] < HBTemp.last_web_save_date.Value.w
						&& ffs.LastWriteTimeUtc <= ftmp.LastWriteTimeUtc)
						{
							// la copia di backup ? pi? recente del salvataggio principale e della scadenza salvataggio su server
							proceed = true;
							string upload_bad_data = Strings.UI.upload_bad_data
								+ "\n\n"
								+ Strings.UI.previous_slots_may_have_suffered_from_the_same_episode;

							Messages_Manager.EnqueueMessage(new List<string>() { upload_bad_data }, 40, Messages_Manager.CloseMode.AutoClose, null, null);
							update_cloud_save();

							proceed = false;
						}
						else
						{
							// the backup copy appears to not be more recent than any of the other saves so we take no action
							proceed = true;
						}
					}
					else if (!ftmp.Exists)
					{
						// we have no temp file.
						proceed = true;
					}
					else
					{
						"In window loaded files are inconsistent".print();
						proceed = true;
					}
				}
				else if (!File.Exists(temp_save_file))
				{
					// we have no temp file
					"Inconsistent save state: no saves in current slot 0/single slot, no backup either".print();
					proceed = true;
				}
				else
				{
					// we have no local file
					"Inconsistent save state: no saves in current slot 0/single slot".print();
					// we rely on web login result
					if (HBTemp.local_save_date[HBTemp.selected_saveslot ?? 0] == null && HBTemp.mayUseWeb() && HBTemp.last_web_save_date != null)
					{
						Globals.delete_variables(Globals.backup_save_data_date);

						proceed = false;
					}
					else if (HBTemp.local_save_date[HBTemp.selected_saveslot ?? 0] != null && HBTemp.mayUseWeb() && HBTemp.last_web_save_date != null)
					{
						// we have a file in web: attempt to download online save
						Messages_Manager.EnqueueMessage(new List<string>() { "Downloading from web saveslot " + (HBTemp.selected_saveslot ?? 0) + " saves..." }, 10, Messages_Manager.CloseMode.AutoClose, null, null);

						file_where_overwrite = temp_save_file;
						downloading_web = true;
						new_save_available_on_cloud = false;

						int slot = HBTemp.selected_saveslot ?? 0;
						SsgLibraryAPI.getSaveDataScheduled(HBTemp.selected_player_id, slot, (success, data) =>
						{
							// the slot is loaded once its download has been written
							on_save_downloaded(success, data);
							load_game_slot(slot);
						});

						proceed = false;
					}
				}

				HBTemp.flags_reinstated = false;
				if (proceed)
				{
					var did_unlock_infinite_item = Globals.game_actors.has_infinite_credit();

#if IOS
					"save unlocked: ".print();
					$"level {HBTemp.h_game_earning}|{(did_unlock_infinite_item ? "d8" : "2 items = 100$")}".print();
#endif

					LoadSaveUtilities.load(path_for_classic_loading);
				}
			}
		}

		/// <summary>
		/// Carica un salvataggio da locale.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void load(string fn)
        {
			HBTemp.game_resumed_from = FromScene.Event;

			try
			{
				File.Copy(fn, fn + ".bak", true);

				var data = File.ReadAllBytes(fn);
				var bz2data = Encryption.bzip2_w_unpack_v(data);

				using (var stream = new MemoryStream(bz2data))
				using (XmlReader reader = XmlReader.Create(stream))
				{
					var serializer = new XmlSerializer(typeof(SaveDataGame));
					Globals.g = (SaveDataGame)serializer.Deserialize(reader);

					reader.Close();
				}

				if (Globals.g.temp.account != null)
				{
					HBTemp.selected_player_id = Globals.g.temp.account.Easy().pid;
				}

				load_complete(fn);
			}
			catch (Exception ioe)
			{
				Sheets.script0_instantiated_child_wait.thatTime();

				if (Scene_Title.frame_refresh_sequence > 0)
					Scene_Title.frame_refresh_sequence = 11;

				Messages_Manager.ShowErrorMessage(ioe.Message);
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void save(string fn)
        {
			Temp_Save.unmarkCurrentSaveFileAsCorrupted();

			var play_time = DateTime.Now - Globals.campaign_start_time;
			Flags.data_base.set_play_time(play_time);

			XmlSerializer serializer = new XmlSerializer(typeof(SaveDataGame));
			MemoryStream stream = new MemoryStream();

			Globals.remove_unresolved_wait_flags();
			serializer.Serialize(stream, Globals.g.stored());

			var raw = stream.ToArray();
			var bz2data = Encryption.bzip2_w_pack_v(raw);

			File.WriteAllBytes(fn, bz2data);
			stream.Dispose();

			if (Globals.FlagGUIOn)
				Messages_Manager.EnqueueMessage(new List<string>() { "Game Saved" }, 0, Messages_Manager.CloseMode.AutoClose, null, new Action<int>(x => "Saved".print()));
			else
				$"Game saved {fn}".print();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        private static void fix_stuff()
        {
			fix_player_position();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void fix_player_position()
		{
			bool bail_out = false;

			int sx = Globals.game_player.x, sy = Globals.game_player.y;
			var skipRectTooBigBailout = new System.Collections.Generic.HashSet<Rect>();
			while (
				(DoomAndDestiny.rng(
					new Rect(
						new Vector2(Globals.game_map.width / -4L, Globals.game_map.width / -4L),
						new Vector2(Globals.game_map.height / 4L, Globals.game_map.height / 4L)))
				.Contains(new Vector2(Globals.game_player.x, Globals.game_player.y)))
				&& !((bail_out |= skipRectTooBigBailout.Contains(new Rect(Globals.game_player.x, Globals.game_player.y, 0, 0)))))
			{
				{
					Globals.game_player.x = Globals.game_map.random_cell().X;
					Globals.game_player.y = Globals.game_map.random_cell().Y;
				}
				skipRectTooBigBailout.Add(new Rect(Globals.game_player.x, Globals.game_player.y, 0, 0));
			}

			if (bail_out)
			{
				" * 6768: Player fallen out of map, repositioned to approximate position as last known step".print();
			}

			Globals.game_player.x = sx;
			Globals.game_player.y = sy;

			Globals.game_player.jump_waver = 0.001;
			Globals.game_player.jump_target = new Vector2(sx, sy);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RestoreBackupSaves(ThreeNode nodeMenu, int activeLevel)
        {
			List<int> cursors = new List<int>();
			Func<int, int, int> selectable_id_from = (x, mb) => (int)(mb.between(0, x - 1).Select(y => (long)nodeMenu.get_node(y).free_cells).Sum() + (long)x);

			cursors.Add(selectable_id_from(0, 0));
			cursors.Add(selectable_id_from(1, 1));
			cursors.Add(selectable_id_from(2, 3));

			nodeMenu.get_node(nodeMenu.sub_menu_index).activateLocationSelection(cursors[nodeMenu.sub_menu_index]);

			for (int i = 0; i < Globals.SLOT_COUNT; i++)
			{
				HBTemp.selected_saveslot = i;
				LoadSaveUtilities.ApplySaveTime(null);
			}

			LoadSaveUtilities.getSaveTimeCompleteForSlotChange(true, null);
			LoadSaveUtilities.getSaveTimeCompleteForced(true, null);
		}
        #endregion
    }
}
