using System;
using System.Collections.Generic;
using RPG;

namespace TallaLor
{
	/// <summary>
	/// Steps through an event command list: text to Game_Message, switches, variables, self switches,
	/// move routes, erasing the event, and the screen's fades, tone, flash, shake, pictures and weather. Other commands
	/// pass without effect. It pauses while its text is shown or while
	/// a character walks a route that waits, or until a transfer of the player is done.
	/// </summary>
	public sealed class Game_Interpreter
	{
		IList<EventCommand> list;
		object[] parameters;
		int event_id;
		int map_id;
		bool message_waiting;
		bool transfer_waiting;
		Game_Character moving_character;
		/// <summary>
		/// -1 until the first update.
		/// </summary>
		public int index = -1;
		public bool paused;

		public bool running {
			get { return list != null; }
		}

		public void setup(IList<EventCommand> list, int event_id)
		{
			this.list = list;
			this.event_id = event_id;
			map_id = Globals.game_map._map_id;
			index = 0;
		}

		public bool isParallelProcessRunning(int eventId, int mapId)
		{
			return running && event_id == eventId && map_id == mapId;
		}

		/// <summary>
		/// Runs commands until one has to wait or the list ends.
		/// </summary>
		public void update()
		{
			if (index < 0)
				index = 0;
			while (list != null) {
				paused = (message_waiting && Globals.game_message.busy) || (moving_character != null && moving_character.move_route_forcing) || (transfer_waiting && Globals.game_player.transfer);
				if (paused)
					return;
				message_waiting = false;
				transfer_waiting = false;
				moving_character = null;
				if (index >= list.Count) {
					list = null;
					return;
				}
				if (!execute_command(list[index]))
					return;
				index++;
			}
		}

		int param(int i)
		{
			return Convert.ToInt32(parameters[i]);
		}

		/// <summary>
		/// False when the command must be tried again next frame.
		/// </summary>
		bool execute_command(EventCommand command)
		{
			parameters = command.parameters;
			switch (command.code) {
			case 101: // Show Text: face name, face index, background, position; the lines follow as 401
				Game_Message message = Globals.game_message;
				if (message.busy)
					return false;
				message.face_name = Convert.ToString(parameters[0]);
				message.face_index = param(1);
				message.background = param(2);
				message.position = param(3);
				while (index + 1 < list.Count && list[index + 1].code == 401)
					message.texts.Add(Convert.ToString(list[++index].parameters[0]));
				message_waiting = true;
				break;
			case 121: // Control Switches: first id, last id, 0 = ON
				for (int i = param(0); i <= param(1); i++)
					Globals.game_switches[i] = param(2) == 0;
				Globals.game_map.need_refresh = true;
				break;
			case 122: // Control Variables: first id, last id, operation, operand type, operands
				int value;
				switch (param(3)) {
				case 0:
					value = param(4);
					break;
				case 1:
					value = Globals.game_variables[param(4)];
					break;
				case 2:
					value = param(4) + Globals.rangen.Next(param(5) - param(4) + 1);
					break;
				default:
					return true;
				}
				for (int i = param(0); i <= param(1); i++) {
					int v = Globals.game_variables[i];
					switch (param(2)) {
					case 0: v = value; break;
					case 1: v += value; break;
					case 2: v -= value; break;
					case 3: v *= value; break;
					case 4: if (value != 0) v /= value; break;
					case 5: if (value != 0) v %= value; break;
					}
					Globals.game_variables[i] = v;
				}
				Globals.game_map.need_refresh = true;
				break;
			case 123: // Control Self Switch: letter, 0 = ON
				if (event_id > 0) {
					Globals.game_self_switches.setData(new SelfSwitchKey { mapId = map_id, eventId = event_id, character = Convert.ToChar(parameters[0]) }, param(1) == 0);
					Globals.game_map.need_refresh = true;
				}
				break;
			case 214: // Erase Event: this event
				Game_Event erased;
				if (Globals.game_map.events.TryGetValue(event_id, out erased))
					erased.erase();
				break;
			case 221: // Fadeout Screen
				Globals.game_set.screen.start_fadeout(30);
				break;
			case 222: // Fadein Screen
				Globals.game_set.screen.start_fadein(30);
				break;
			case 223: // Tint Screen: tone, duration
				Globals.game_set.screen.start_tone_change((MyTone)parameters[0], param(1));
				break;
			case 224: // Screen Flash: color, duration
				Globals.game_set.screen.start_flash((MyColor)parameters[0], param(1));
				break;
			case 225: // Screen Shake: power, speed, duration
				Globals.game_set.screen.start_shake(param(0), param(1), param(2));
				break;
			case 231: // Show Picture: number, name, origin, 0 = direct position or 1 = variables, x, y, zoom x, zoom y, opacity, blend
				Globals.game_set.screen.pictures[param(0) - 1].show(Convert.ToString(parameters[1]), param(2), picture_x(), picture_y(), param(6), param(7), param(8), param(9));
				break;
			case 232: // Move Picture: number, -, origin, position kind, x, y, zoom x, zoom y, opacity, blend, duration
				Globals.game_set.screen.pictures[param(0) - 1].move(param(10), param(2), picture_x(), picture_y(), param(6), param(7), param(8), param(9));
				break;
			case 233: // Rotate Picture: number, speed
				Globals.game_set.screen.pictures[param(0) - 1].rotate(param(1));
				break;
			case 234: // Tint Picture: number, tone, duration
				MyTone tone = (MyTone)parameters[1];
				Globals.game_set.screen.pictures[param(0) - 1].start_tone_change(new Microsoft.Xna.Framework.Color((int)tone.red, (int)tone.green, (int)tone.blue, (int)tone.gray), param(2));
				break;
			case 235: // Erase Picture: number
				Globals.game_set.screen.pictures[param(0) - 1].erase();
				break;
			case 236: // Set Weather Effects: type, power, duration
				Globals.game_set.screen.weather(param(0), param(1), param(2));
				break;
			case 201: // Transfer Player: 0 = direct or 1 = variables, map id, x, y, direction (0 keeps it); waits until done
				int direction = param(4) == 0 ? Globals.game_player.direction : param(4);
				if (param(0) == 0)
					Globals.game_player.reserve_transfer(param(1), param(2), param(3), direction);
				else
					Globals.game_player.reserve_transfer(Globals.game_variables[param(1)], Globals.game_variables[param(2)], Globals.game_variables[param(3)], direction);
				transfer_waiting = true;
				break;
			case 205: // Set Move Route: character (-1 player, 0 this event), route
				Game_Character character = get_character(param(0));
				if (character != null) {
					MoveRoute route = (MoveRoute)parameters[1];
					character.force_move_route(route);
					if (route.wait)
						moving_character = character;
				}
				break;
			}
			return true;
		}

		/// <summary>
		/// A picture's position: the values themselves, or the variables they name.
		/// </summary>
		int picture_x()
		{
			return param(3) == 0 ? param(4) : Globals.game_variables[param(4)];
		}

		int picture_y()
		{
			return param(3) == 0 ? param(5) : Globals.game_variables[param(5)];
		}

		Game_Character get_character(int id)
		{
			if (id < 0)
				return Globals.game_player;
			Game_Event e;
			Globals.game_map.events.TryGetValue(id == 0 ? event_id : id, out e);
			return e;
		}
	}
}
