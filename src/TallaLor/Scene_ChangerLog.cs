/*
 * Downloads the change log page by page on worker threads, then shows it or moves on to the
 * update-system startup scene. Entries from every page build up in log_list, and their texts build
 * up in text_lines. Another page is requested while fewer entries than the server's total have
 * arrived. The workers tell the main thread they are done only through dati_arrivati and
 * noLogsToShow. Update polls these flags to build the list window, or to skip ahead when any
 * request fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using RPG;
using Common;

namespace TallaLor
{
	internal sealed class Scene_ChangerLog : Scene_StartupBase
	{
		
		/// <summary>
		/// Starts at 0 and is incremented before each request, so the first page asked for is 1.
		/// </summary>
		int currentPage =0;
		bool downloading_logs = false;
		bool dati_arrivati = false;
		bool noLogsToShow = false;
		List<Game_ChangeLog> log_list;
		Window_Command log_window;
		
		public Scene_ChangerLog()
		{
			downloading_logs = true;
			download_next_page();
		}
		
		private void download_next_page()
		{
			// This check also guards the call from parseNewLogs, so once downloading_logs is false
			// no further pages are requested.
			if (downloading_logs == false) return;
			currentPage ++;
			Thread worker = new Thread(new ParameterizedThreadStart((object d) =>
				{
					// do/while(false) runs once and lets break leave early on failure.
					do
					{
						ProcedureData data = Net_Change_log.request_change_logs (currentPage);
						if (downloading_logs == false) break;
						bool success = new ProcedureResult (data).get_success ();
						if(success == false)
						{
							noLogsToShow = true;
							dati_arrivati = true;
							break;
						}
						// Runs parseNewLogs on this worker thread.
						parseNewLogs (2);
					}
					while(false);
				}));
			Globals.scene.add_thread (worker);
			worker.Start ();
			Globals.displayNetworkIndicator ();
		}
		
		private void onCompleted(string b)
		{
			Globals.hideNetworkIndicator ();
		}

		public void create_window(string[] entries)
		{
			// Clearing the field does not affect entries, which still refers to the array passed
			// in.
			text_lines = new string[0];
			Texture2D skin = Window.windowskin;
			log_window = new Window_Command ((int)PorportionValues.Get_StyleUpdates_wX(), (int)PorportionValues.Get_StyleUpdates_hY(), (int)PorportionValues.Get_StyleUpdates_wW(), (int)PorportionValues.Get_StyleUpdates_hW(), skin);
			all_windows.Add(log_window);
			// Each entry is added twice, once in the heading style and once in the description
			// style.
			for (int i = 0; i < entries.Length; i ++)
			{
				log_window.add_command(entries[i], Window_Command.style_command.Kind_NEWT_2, true);
				log_window.add_command(entries[i], Window_Command.style_command.Kind_DESC, true);
				log_window.default_black_color = true;
			}
			resize_overdraw(false);
			log_window.Show();
		}

		public sealed override void Update()
		{
			base.Update ();
			
			if (dati_arrivati)
			{
				dati_arrivati = false;
				
				if (noLogsToShow)
				{
					GoToNextScene();
				}
				else
				{
					create_window(text_lines);
				}
			}
			
			if (log_window != null)
			{
				log_window.Update ();
				
				if (log_window.active)
				{
					
					//CHIUSURA DELLA FINESTRA	
					if (back_pressed || a_was_pressed)
					{
						CommonContent.Play(CommonContent.Sounds.Cancel);
						back_pressed = false;
						a_was_pressed = false;
						GoToNextScene();
					}

				}
			}
		}

		private void parseNewLogs(int i)
		{
			ProcedureNode change_logs_count = new ProcedureNode();
			change_logs_count.Add(Net_Change_log.SCREEN_COUNT, Net_Change_log.POST_COUNT);
			ProcedureData change_log_count_data = Net_Change_log.parse_change_logs(change_logs_count, null);
			
			bool success = new ProcedureResult(change_log_count_data).get_success();

			if (success == false)
			{
				change_log_count_data.destroy();

				noLogsToShow = true;
				dati_arrivati = true;
				return;
			}

			// The total number of entries on the server, read from the first node of the count
			// reply and compared below with how many have been collected.
			int count = int.Parse(change_log_count_data.firstNode().Data);
			change_log_count_data.destroy();

			ProcedureNode node = new ProcedureNode();
			node.Add(Net_Change_log.SCREEN_CHANGE_LOGS, Net_Change_log.POST_CHANGE_LOGS, null, (logs) =>
			{
				// FIll
				if (currentPage == 1)
				{
					log_list = new List<Game_ChangeLog>();
				}

				foreach (var entry in logs.Children())
				{
					int id = 0;
					Game_ChangeLog.Category category = Game_ChangeLog.Category.None;
					string contentValue = "";
					foreach (var field in entry.Children())
					{
                        if(field.Key == Net_Change_log.POST_CHANGE_LOG_ID)
                        {
							id = int.Parse(field.Data);
						}
						else if (field.Key == Net_Change_log.POST_CHANGE_LOG_CATEGORY)
						{
							// The number is cast straight to the flag enum, so combined bits come
							// through as combined categories.
							category = (Game_ChangeLog.Category) int.Parse(field.Data);
						}
						else if (field.Key == Net_Change_log.POST_CONTENT)
						{
							contentValue = field.Data;
						}
					}
					log_list.Add(new Game_ChangeLog(id, category, contentValue));
				}
			});

			ProcedureData data = Net_Change_log.parse_change_logs(node, null);
			node.destroy();
			
			success = new ProcedureResult(data).get_success();

			if (success == false)
			{
				data.destroy();

				noLogsToShow = true;
				dati_arrivati = true;
				
				return;
			}
			
			// The array is built from every page collected so far, so text_lines holds the whole
			// log, not just this page.
			String[] contents = new string[log_list.Count];
			
			for (int j = 0; j < log_list.Count; ++j)
			{
				contents[j] = log_list[j].content;
			}
			
			text_lines = contents;
			
			// Example: with a count of 25 and pages of 10, pages 1 and 2 leave 10 and 20 entries
			// and fetch again; page 3 reaches 25 and signals completion.
			if (log_list.Count < count)
			{
				Net_Change_log.query_more_logs = true;

				// This runs on the current worker, so the next page's thread is started from here,
				// before this page's data is destroyed.
				download_next_page();
			}
			else
			{
				Net_Change_log.query_more_logs = false;
				
				dati_arrivati = true;
			}
			
			data.destroy();
		}

		private static void GoToNextScene ()
		{
			Globals.scene_stack_push(new StartupUpdateSystem ());
		}
	}
}
