/*
 * Builds, updates and draws the battle screen's sprites. initialize must run first: it registers
 * this set with UI_Helper and creates the action queue, the map backdrop, the enemy and actor
 * Sprite_BattleCharacter lists, 50 pictures and two pointers. update runs once per frame. It shows
 * either the acting actor alone or all actors, hides fallen enemies and starts their fades, places
 * the enemies, then ticks the collapse timers and moves the pointer. Draw then lays down the
 * parallax, battleback, pointer, characters ordered by z, the global flash, the collapse fades and
 * the queued messages. The display methods turn a target's result values into messages and clear
 * most of them.
 */
using System.Collections.Generic;
using System.Linq;
using RPG;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using Microsoft.Xna.Framework.Input;

namespace TallaLor
{
    //--------------------------------------------------------------------------
    internal sealed partial class Spriteset_Battle
    {
        //--------------------------------------------------------------------------
        //  Instance Variables
        //--------------------------------------------------------------------------
        public Sprite_ActionQueue action_queue;
        static private Dictionary<int, int[]> world_tile_to_battleg_id;

        public Spriteset_Map mapset;
        public List<Sprite_BattleCharacter> enemy_sprites;    // new, altrough it concept existing in Ruby's(?)
        public List<Sprite_BattleCharacter> actor_sprites;    // new, altrough it concept existing in Ruby's(?)
        public int minActorPosX;
        public int[] startInc;
        private List<Sprite_Picture> picture_sprites;   // new, altrough it concept existing in Ruby's(?)
        public List<Sprite> pointers;
        /// <summary>
        /// create_battleback resets this to 0, and so does the start of every update.
        /// </summary>
        float t;
        public int T_030;

        public Sprite_BattleCharacter active_character;
        public bool show_pointer;
        /// <summary>
        /// This is 0.5 seconds; at Waypoints of 1/60 per update, a collapse lasts 30 updates.
        /// </summary>
        float collapseDuration = 30 / 60f; //Collapse duration in sec

        /// <summary>
        /// These are parallel lists: the timer at index k belongs to the sprite at index k.
        /// Collapse appends to both, and update_collapsing removes from both by the same index,
        /// which keeps them aligned.
        /// </summary>
        List<Sprite> collapsing_sprites = new List<Sprite>();
        List<float> collapsing_timers = new List<float>();

        List<GameplayMessage> gpMessages = new List<GameplayMessage>();

        //--------------------------------------------------------------------------
        //  Public Methods
        //--------------------------------------------------------------------------
        public Spriteset_Battle()
        {

        }
        /// <summary>
        /// Must run before update, Draw or dispose, since the lists they walk are created here;
        /// dispose_enemies and dispose_pictures would throw on a null list.
        /// </summary>
        public void initialize()
        {
            UI_Helper.battle_spriteset = this;
            create_action_queue();
            create_viewports();
            create_battleback();
            create_enemies();
            create_actors();
            create_pictures();
            create_pointer();
        }

        private void create_action_queue()
        {
            action_queue = new Sprite_ActionQueue();
        }
        public void create_viewports()
        {
        }
        public void create_battleback()
        {
            // Create battle_back variables
            t = 0;

            //Select the right battleback
            if (Globals.game_variables.battleback_id == 0)
            {
                // Only battleback 0 builds the map as a backdrop. Any other id leaves mapset null,
                // and update, pre_Draw and Draw then skip the map.
                mapset = new Spriteset_Map();
            }
        }
        public void create_enemies()
        {
            enemy_sprites = new List<Sprite_BattleCharacter>();

            int dims = 5;

            //Copying from RM2k source
            Game_Party party = (Game_Party)Globals.game_party;
            // The enemies follow the party's MAX_MEMBERS slots of the battle party; four of them
            // are shown.
            List<Game_Battler> enemies = party.battlers.GetRange(Game_Party.MAX_MEMBERS, 4);
            int flipFlag = 0;

            int[] yPosFloat = new int[] { 70, 50, 90, -30, -50, -20};
            int tempSum = 0;
            int beginPos = 0;
            // With fewer than 3 enemies, beginPos goes negative. For example, 1 enemy gives -2, so
            // it takes slot i - beginPos = 2, the middle one.
            if (enemies.Count < 3)
                beginPos = enemies.Count - 3;

            int tempIndex = 0;
            int originIndex = 0;
            int[] idxArray = new int[] { 0, 0, 0, 0, 0 };

            // Builds running sums of three times the gaps between neighbouring heights. Traced,
            // the gaps 20, 40, 120, 20 and 30 give idxArray {60, 180, 540, 600, 690} and tempSum
            // 690; the last fall, from -30 to -50 at i = 4, leaves originIndex 3.
            for (int i = 1; i < yPosFloat.Length; i++)
            {
                int previous_y = yPosFloat[i - 1];
                int next_y = yPosFloat[i];
                if (previous_y > next_y)
                {
                    originIndex = tempIndex;
                    tempSum += 3 * (previous_y - next_y);
                }
                else
                {
                    tempSum += 3 * (next_y - previous_y);
                }
                idxArray[tempIndex] = tempSum;
                tempIndex++;
            }

            int y_space = 64;
            if (enemies.Count < 2)
            {
                y_space = y_space * 2;
            }
            else if (enemies.Count < 4)
            {
                y_space = (3 * y_space) / 2;
            }

            // Draw top to bottom
            for (int i = 0; i < enemies.Count; i++)
            {
                // The slot i - beginPos stays inside idxArray: 0 to 3 with four enemies, 1 and 2
                // with two.
                int yPosI = idxArray[i - beginPos];

                if (yPosI < 0)
                {
                    yPosI = 0;
                }
                if (yPosI > tempSum)
                {
                    yPosI = tempSum;
                }

                // Every idxArray entry is a multiple of 3, so logPos is whole. Slot 0 gives 3 + 60
                // / 3 = 23, tempVel 0 and startY 32; slot 2 gives 3 + 180 = 183.
                float logPos = originIndex + (yPosI / 3.0f);
                int enemyPosI = (int)Math.Floor(logPos);

                float tempVel = -32 * (logPos - enemyPosI);

                var sprite = new Sprite_BattleCharacter(enemies[i]);
                // Enemies pass yPosI, the 5 from dims, 3 - tempVel and the slot to setPos. z is 3
                // + yPosI, so slot 0 gets z 63 and slot 3 gets 603, which draw_actors orders by.
                sprite.setPos(yPosI, dims, 3 - tempVel, i - beginPos);
                sprite.z = 3 + yPosI;
                sprite.startY = tempVel + 32;
                sprite.update();

                // flipFlag alternates 0 and 1, so enemies 0 and 2 are mirrored and enemies 1 and 3
                // are not.
                sprite.mirror = flipFlag == 0;
                sprite.idx = i - beginPos;

                enemy_sprites.Add(sprite);
                flipFlag = (flipFlag + 1) % 2;
            }
        }

        /// <summary>
        /// When index[0] is 0, the first enemy gets the adjustment (-55, 32) and the others get (0,
        /// 0). Otherwise, when index[1] is 0, 1 or 3, a lone enemy moves by (-33, -15); the first
        /// enemy with index[1] 3 moves by (-9, -15), since 24 is taken off the 33.
        /// </summary>
        private static void CreateEnemyPositions(int enemy_index, int[] index, int[] x_adjust, int[] y_adjust, List<Game_Battler> enemies)
        {
            if (index[0] == 0)
            {
                if (x_adjust != null && enemy_index == 0)
                {
                    x_adjust[enemy_index] = -55;
                    y_adjust[enemy_index] = 32;
                }
                else
                {
                    x_adjust[enemy_index] = 0;
                    y_adjust[enemy_index] = 0;
                }
            }
            else if (index[1] == 0 || index[1] == 1 || index[1] == 3)
            {
                if (x_adjust != null && enemies.Count == 1)
                {
                    x_adjust[enemy_index] -= 33;
                    y_adjust[enemy_index] -= 15;
                }
                else if (x_adjust != null && enemy_index == 0 && index[1] == 3)
                {
                    int illens_adj = 24;
                    x_adjust[enemy_index] -= 33 - illens_adj;
                    y_adjust[enemy_index] -= 15;
                }
            }
        }

        public void create_actors()
        {
            actor_sprites = new List<Sprite_BattleCharacter>();

            // Holds for 4 active members
            Game_Party party = Globals.game_party;
            // The first four party battlers are the actors; create_enemies reads the enemies from
            // MAX_MEMBERS on.
            List<Game_Battler> members = party.battlers.GetRange(0, 4);

            int chidx = 0;
            int height = 80;

            foreach (Game_Battler actor in members)
            {
                var sprite = new Sprite_BattleCharacter(actor);
                startInc = new int[4];

                // chPosX is 32, 96, 160 and 224 for the four actors, but only the first takes it
                // as x, and that value also becomes minActorPosX. y steps by 80: 0, 80, 160, 240.
                int chPosX = chidx * 64 + 32;
                if (chidx == 0)
                {
                    minActorPosX = chPosX;
                    sprite.x = chPosX;
                }

                sprite.y = (chidx * height);

                sprite.setPos(0, 0, chidx, -1);

                actor_sprites.Add(sprite);

                chidx++;
            }
        }

        /// <summary>
        /// Pictures 1 to 50 each get one sprite.
        /// </summary>
        public void create_pictures()
        {
            picture_sprites = new List<Sprite_Picture>();

            for (int i = 1; i <= 50; i++)
            {
                picture_sprites.Add(new Sprite_Picture(i));
            }
        }

        private void create_pointer()
        {
            show_pointer = false;
            pointers = new List<Sprite>() { new Sprite(), new Sprite() };
            foreach (Sprite s in pointers)
            {
                // Both pointers share one graphic. update_pointer shows at most one of them: the
                // first in the actor menu, the second in the enemy menu.
                s.bitmap = Cache.LoadGraphic("System", "Battle_Pointer", true);
            }
        }
        public void dispose()
        {
            dispose_battleback();
            dispose_battlefloor();
            dispose_enemies();
            dispose_actors();
            dispose_pictures();
            dispose_timer();
            dispose_viewports();
        }
        public void dispose_battleback_bitmap()
        {
            if (Game_Temp.battleback_bitmap != null)
            {
                // Disposes the shared Game_Temp backdrop sprite and clears the reference, so
                // draw_battleback skips it afterwards.
                Game_Temp.battleback_bitmap.dispose();
                Game_Temp.battleback_bitmap = null;
            }
        }
        public void dispose_battleback()
        {
            if (mapset != null)
            {
                mapset.Dispose();
                mapset = null;
            }
        }
        public void dispose_battlefloor()
        {
            if (Game_Temp.battlefloor_sprite != null)
            {
                Game_Temp.battlefloor_sprite.dispose();
            }
        }
        public void dispose_enemies()
        {
            foreach (Sprite enemy_sprite in enemy_sprites)
            {
                enemy_sprite.dispose();
            }
            enemy_sprites.Clear();
        }
        public void dispose_actors()
        {
            if (actor_sprites != null)
            {
                foreach (Sprite actor_sprite in actor_sprites)
                {
                    actor_sprite.dispose();
                }
                actor_sprites.Clear();
            }
        }
        public void dispose_pictures()
        {
            foreach (Sprite picture_sprite in picture_sprites)
            {
                picture_sprite.dispose();
            }
            picture_sprites.Clear();
        }
        public void dispose_timer()
        {
        }
        public void dispose_viewports()
        {
        }

        /// <summary>
        /// Called every frame with the battler currently being chosen for, or null when there is
        /// none.
        /// </summary>
        public void update(Game_Battler active_battler_selection_state, List<Game_Battler> more_battlers)
        {
            t = 0;
            int this_idx = 0;

            if (mapset != null)
            {
                mapset.update();
            }

            // Apply active battler to sprite data
            if (active_battler_selection_state != null)
            {
                // First throws InvalidOperationException when no actor sprite holds that battler,
                // so the battler must be one of the four actors from create_actors.
                active_character = (from Sprite_BattleCharacter x in actor_sprites where x.battler == active_battler_selection_state select x).First();
                this_idx = active_character.idx;
                foreach (var item in actor_sprites.ToArray())
                {
                    if (item.idx == this_idx)
                    {
                        item.visible = true;

                        // Only the matching actor stays visible and is placed with its idx as the
                        // first setPos argument; the rest stay hidden until the selection ends.
                        item.setPos(this_idx, 0, 0, -1);
                        item.update();
                    }
                    else
                    {
                        item.visible = false;
                    }
                }
            }
            else
            {
                active_character = null;
                foreach (var item in actor_sprites.ToArray())
                {
                    item.visible = true;

                    item.setPos(item.idx, 0, item.idx, -1);
                    item.update();
                }
            }

            foreach (var item in enemy_sprites)
            {
                // A fallen enemy is no longer drawn: its collapse starts when it falls.
                item.visible = item.battler == null || !item.battler.dead;
                // The collapse flag is consumed here, so each fall starts one fade even though
                // update runs every frame.
                if (item.battler != null && item.battler.collapse)
                {
                    item.battler.collapse = false;
                    Collapse(item);
                }
            }

            // Enemies take the active actor's idx as the first setPos argument, or 0 with no
            // selection. An active air strike stops this placement but not the enemy's update.
            foreach (Sprite_BattleCharacter sprite_battleCharacter in enemy_sprites)
            {
                if (sprite_battleCharacter.return_tick < 22)
                {
                    if (action_queue.air_strike_status != "Active")
                    {
                        // Only while an enemy is being chosen does the one pointed at step forward.
                        sprite_battleCharacter.setPos(this_idx, 0, Game_Temp.current_menu == "enemies" ? Game_Temp.current_choice : 0, 0);
                    }
                    sprite_battleCharacter.update();
                }
                else
                {
                    // Once return_tick reaches 22, the enemy is neither moved nor updated, and its
                    // z is pinned to 1.
                    sprite_battleCharacter.z = 1;
                }
            }

            update_collapsing();
            update_pointer(more_battlers);
        }

        private void update_collapsing()
        {
            List<Sprite> remove_sprite = new List<Sprite>();

            foreach (Sprite i in collapsing_sprites)
            {
                var currentTimer = collapsing_timers[collapsing_sprites.IndexOf(i)];
                // Each update takes Waypoints, 1/60 of a second, off every timer, so a fade begun
                // at 0.5 ends on the 30th update.
                currentTimer -= Waypoints;
                collapsing_timers[collapsing_sprites.IndexOf(i)] = currentTimer;
                if (currentTimer <= 0)
                {
                    remove_sprite.Add(i);
                }
            }

            // Removal waits for a second loop because changing collapsing_sprites inside its own
            // foreach would throw InvalidOperationException. The timer goes first, while IndexOf
            // can still find the sprite.
            foreach (Sprite i in remove_sprite)
            {
                collapsing_timers.RemoveAt(collapsing_sprites.IndexOf(i));
                collapsing_sprites.Remove(i);
            }
        }

        public void pre_Draw()
        {
            if (mapset != null)
            {
                mapset.DrawParallax(false);
            }
        }


        /// <summary>
        /// The calls run in layer order: parallax and battleback, queued action members, pointer,
        /// characters, then the flash, collapse fades and messages last.
        /// </summary>
        public void Draw()
        {
            Globals.Graphics.effect.LightingEnabled = false;
            Globals.Graphics.effect.AmbientLightColor = new Vector3(1, 1, 1);

            if (mapset != null)
            {
                mapset.DrawParallax(true);
            }
            draw_battleback();

            if (action_queue != null)
            {
                action_queue.before_draw_members(this);
            }

            if (show_pointer == true)
            {
                draw_pointer();
            }

            //Draw the player BEFORE the flash.
            draw_enemies();
            draw_actors();

            //Flash the screen
            if (GlobalFlash)
            {
                // A flash set with duration 3 is drawn on four frames: three while counting down,
                // and one more as it resets the colour, duration and GlobalFlashInit.
                if (GlobalFlashDuration > 0)
                {
                    //Flash, but only for the allocated amount of time
                    Globals.game_set.screen.DrawFlash(GlobalFlashColor);
                    GlobalFlashDuration--;
                }
                else
                {
                    //Finish the flash
                    Globals.game_set.screen.DrawFlash(GlobalFlashColor);
                    GlobalFlash = false;
                    GlobalFlashColor = new Color(255, 255, 255, 255);
                    GlobalFlashDuration = 0;
                    GlobalFlashInit = 0;
                }
            }

            draw_collapsing();

            DrawMessages();
        }

        private void draw_collapsing()
        {
            foreach (Sprite i in collapsing_sprites)
            {
                // Alpha falls from 255 to 0 with the timer. For example, 0.25 seconds left out
                // of 0.5 gives 127.
                int opac = (int)(255 * (collapsing_timers[collapsing_sprites.IndexOf(i)] / collapseDuration));
                // DrawClone draws 21 layers of the fading sprite at its last position and z, each
                // with the same alpha.
                i.DrawClone(new Vector2(i.x, i.y), i.z, (byte)opac);
            }
        }

        /// <summary>
        /// Outside the actor and enemy menus both pointers are hidden; inside them one pointer is
        /// shown and moved onto the chosen sprite.
        /// </summary>
        private void update_pointer(List<Game_Battler> battlers)
        {
            // A positive current_choice overrides the active actor. The index is 1-based, hence
            // the decrement below; the active actor (or the first) counts from 1 as well.
            int this_idx = active_character != null ? active_character.idx + 1 : 1;
            if (Game_Temp.current_choice > 0)
            {
                this_idx = Game_Temp.current_choice;
            }

            Sprite done;
            if (Game_Temp.current_menu == "actors")
            {
                done = pointers[0];
                pointers[1].visible = false;
            }
            else if (Game_Temp.current_menu == "enemies")
            {
                done = pointers[1];
                pointers[0].visible = false;
            }
            else
            {
                pointers[0].visible = false;
                pointers[1].visible = false;
                return;
            }

            done.visible = true;

            this_idx = this_idx - 1;
            Sprite_BattleCharacter find;
            // With current_choice 2 in the enemy menu, this_idx becomes 1 and the pointer follows
            // enemy_sprites[1]; an index past the list's end throws ArgumentOutOfRangeException.
            if (Game_Temp.current_menu == "actors")
                find = actor_sprites[this_idx];
            else
                find = enemy_sprites[this_idx];
            done.y = find.y;
            // The pointer is centred on the target's width, which needs the target's bitmap; its y
            // and z copy the target's.
            done.x = find.x + find.width / 2;
            done.z = find.z;
        }

        private void draw_pointer()
        {
            if (pointers[0].visible == true)
            {
                pointers[0].Draw(0);
            }

            if (pointers[1].visible == true)
            {
                pointers[1].Draw(0);
            }
        }

        public void update_battleback()
        {
        }

        public void DrawParallax(bool behind)
        {
            if (mapset != null)
            {
                mapset.DrawParallax(behind);
            }
        }

        public void draw_battleback()
        {
            if (Game_Temp.battleback_bitmap != null)
            {
                Game_Temp.battleback_bitmap.DrawAdditive(Game_Temp.battleback_bitmap.z);
            }

            if (Game_Temp.battlefloor_sprite != null)
            {
                Game_Temp.battlefloor_sprite.DrawAdditive(Game_Temp.battlefloor_sprite.z);
            }
        }
        public void update_enemies()
        {
            for (int i = 0; i < enemy_sprites.Count; i++)
            {
                Sprite enemy = enemy_sprites[i];
                enemy.z = 1;
            }
        }
        public void draw_enemies()
        {
        }
        public void update_actors()
        {
        }

        private void UpdateResourceChangeMessage(Game_Unit u)
        {
        }

        /// <summary>
        /// Collects the visible actors and enemies into one list and draws each through
        /// DrawAdditive at its own z.
        /// </summary>
        public void draw_actors()
        {
            List<Sprite_BattleCharacter> sort = new List<Sprite_BattleCharacter>();

            foreach (Sprite_BattleCharacter sprite in actor_sprites)
            {
                if (sprite.visible == true)
                {
                    sort.Add(sprite);
                }
            }

            foreach (Sprite_BattleCharacter sprite in enemy_sprites)
            {
                if (sprite.visible == true)
                {
                    sort.Add(sprite);
                }
            }

            sort = SortByZ(sort);
            // OrderBy gives ascending z and Reverse turns it round, so the highest z is drawn
            // first. Sprites with equal z come out in reverse of collection order, enemies before
            // actors.
            sort.Reverse();

            foreach (Sprite_BattleCharacter sprite in sort)
            {
                sprite.DrawAdditive(sprite.z);
            }
        }

        public bool animation
        {
            get
            {
                // True whenever the action queue exists, which it does from initialize on.
                return (action_queue != null);
            }
        }

        /// <summary>
        /// The one- and two-argument overloads both add the action through just_add. The
        /// seven-argument form queues it with its gap and tick, and the no-damage form passes null
        /// and the tick to just_add.
        /// </summary>
        internal void battler_do_animation(Game_Battler battler, List<Game_Battler> more_battlers, string animation_name)
        {
            action_queue.just_add(battler, more_battlers, animation_name);
        }

        internal void battler_do_animation(Game_Battler battler, List<Game_Battler> more_battlers, string animation_name, int b)
        {
            action_queue.just_add(battler, more_battlers, animation_name);
        }

        internal void battler_do_animation(Game_Battler battler, List<Game_Battler> more_battlers, string animation_name, int b, int d, int gap, int tick)
        {
            action_queue.queue_action(battler, more_battlers, animation_name, gap, tick);
        }

        internal void battler_do_animation_nodamage(Game_Battler battler, List<Game_Battler> more_battlers, string animation_name, int b, int d, int gap, int tick)
        {
            action_queue.just_add(battler, more_battlers, animation_name, null, tick);
        }

        internal void Collapse(Sprite_BattleCharacter sprite)
        {
            // The sprite leaves the normal draw at once and fades through draw_collapsing for
            // collapseDuration.
            collapsing_sprites.Add(sprite);
            collapsing_timers.Add(collapseDuration);

            sprite.visible = false;
        }

        //--------------------------------------------------------------------------
        public bool has_parallax
        {
            get
            {
                return false;
            }
        }

        public void addMessage(GameplayMessage message)
        {
            gpMessages.Add(message);
        }

        //Use with caution:
        //It should only be used for small pauses (inbetween battle events for animations)
        public void wait(int duration)
        {
            // The battle's next step waits that many frames, while the sprites and messages go on.
            if (Globals.scene is Scene_Battle)
                ((Scene_Battle)Globals.scene).wait_count = duration;
        }

        public void display_action_effects(Game_Battler target)
        {
            display_action_effects(target, anim_uitem);
        }

        /// <summary>
        /// Runs each display step in turn. The critical, damage, evasion, HP and MP steps clear
        /// what they report, so a second call for the same target does not repeat them.
        /// </summary>
        public void display_action_effects(Game_Battler target, UsableItem item)
        {
            display_critical(target, item);
            display_damage(target, item);
            display_evasion(target, item);
            display_hp_damage(target, item);
            display_mp_damage(target, item);
            display_state_changes(target, item);
        }

        public void display_critical(Game_Battler target, UsableItem item)
        {
            // The wording depends on the side: an actor target gets one line and any other battler
            // another. wait(60) then holds the battle's next step for 60 frames.
            if (target.CRITICAL_HIT)
            {
                string text;
                if (target is Game_Actor)
                {
                    text = "A Critical Hit!!";
                }
                else
                {
                    text = "An excellent hit!!";
                }
                target.CRITICAL_HIT_FLAG = false;
                UI_Helper.displayMessage(text);
                wait(60);
            }
        }

        public void display_damage(Game_Battler target, UsableItem item)
        {
            if (target.damage_string != null)
            {
                string damage_text = target.damage_string;
                // The damage string is shown as given, except "MISS", which is replaced.
                if (damage_text == "MISS")
                {
                    damage_text = "Missed!";
                }
                UI_Helper.displayMessage(damage_text);
                target.damage_string = null;
            }
        }

        public void display_evasion(Game_Battler target, UsableItem item)
        {
            if (target.EVADE_HIT)
            {
                string text;
                // Anything that is not a skill, or a physical skill, counts as an evaded attack;
                // only a non-physical skill gives the nullified-magic line.
                if (!((item is RPG.Skill)) || ((RPG.Skill)item).physical_attack)
                {
                    text = target.loc_name + " evaded the attack!";
                }
                else
                {
                    text = target.loc_name + " nulified the magic!";
                }
                target.EVADE_HIT = false;
                UI_Helper.displayMessage(text);
                wait(60);
            }
        }

        public void display_hp_damage(Game_Battler target, UsableItem item)
        {
            // HP damage is shown for a living target, or for a dead one whose hp is exactly 0; the
            // string and the amount are then cleared.
            if ((target.hp_damage != 0) && ((target.dead == false) || (target.hp == 0)))
            {
                UI_Helper.displayMessage(target.HP_DAMAGE_STRING);
                target.HP_DAMAGE_STRING = null;
                target.hp_damage = 0;
            }
        }

        public void display_mp_damage(Game_Battler target, UsableItem item)
        {
            // MP damage is shown whenever it is nonzero, whether the target lives or not, and is
            // then cleared.
            if (target.mp_damage != 0)
            {
                UI_Helper.displayMessage(target.MP_DAMAGE_STRING);
                target.MP_DAMAGE_STRING = null;
                target.mp_damage = 0;
            }
        }

        public void display_state_changes(Game_Battler target, UsableItem item)
        {
            display_added_states(target, item);
            display_removed_states(target, item);
            display_remained_states(target, item);
        }

        public void display_added_states(Game_Battler target, UsableItem item)
        {
            for (int i = 0; i < target._added_states.Count; i++)
            {
                int state_id = target._added_states[i];
                // item.id indexes the skills table whatever the item's kind. The skill's message1
                // follows the target's name once for each added state that the skill adds or that
                // state_apply marks.
                if (Database.skills_data.GetData()[item.id].plus_state_set.Contains(state_id) || target.state_apply[state_id])
                {
                    UI_Helper.displayMessage(target.loc_name + Database.skills_data.GetData()[item.id].message1);
                }
            }
        }

        public void display_removed_states(Game_Battler target, UsableItem item)
        {
            for (int i = 0; i < target._removed_states.Count; i++)
            {
                int state_id = target._removed_states[i];
                // States whose message1 is blank or only spaces show nothing; Trim throws
                // NullReferenceException if message1 is null.
                if (Database.states_data.GetData()[state_id].message1.Trim().Length > 0)
                {
                    UI_Helper.displayMessage(target.loc_name + Database.states_data.GetData()[state_id].message1);
                }
            }
        }

        public void display_remained_states(Game_Battler target, UsableItem item)
        {
            for (int i = 0; i < target._remained_states.Count; i++)
            {
                int state_id = target._remained_states[i];
                if (Database.states_data.GetData()[state_id].message1.Trim().Length > 0)
                {
                    UI_Helper.displayMessage(target.loc_name + Database.states_data.GetData()[state_id].message1);
                }
            }
        }
        //--------------------------------------------------------------------------
        internal void DrawMessages()
        {
            // Each message is drawn, then updated. When one completes it is removed and i steps
            // back, so the next message, which moves into slot i, is not skipped.
            for (int i = 0; i < gpMessages.Count; i++)
            {
                GameplayMessage m = gpMessages[i];
                m.Draw(m.z);
                m.update();

                if (m.completed)
                {
                    gpMessages.RemoveAt(i);
                    i--;
                }
            }
        }

        public bool hasMessages
        {
            get
            {
                return gpMessages.Count != 0;
            }
        }

        internal void display_targeting_message(RPG.Skill s)
        {
            // ---- Determine battle text message here
            string text;
            if (s.for_one)
            {
                text = "Targeting";
            }
            else
            {
                text = "Targeting [ All ]";
            }

            UI_Helper.displayMessage(text);
        }

        internal void display_targeting_message(Game_Battler target, RPG.Skill s)
        {
            // ---- Determine battle text message here
            string text;
            // for_one skills name the single target in the targeting line; all other skills show
            // the all-targets line.
            if (s.for_one)
            {
                text = "Targeting " + target.loc_name;
            }
            else
            {
                text = "Targeting [ All ]";
            }

            UI_Helper.displayMessage(text);
        }

        //--------------------------------------------------------------------------
        internal void AddSummon(Game_Summon summoned_battler)
        {
            // The summoner is Game_Temp.ani_target, which must have an actor sprite or First
            // throws. The indexer throws KeyNotFoundException unless summoned_battler is already
            // among its SummonedBattlers.
            Game_Battler appliesToTarget = Game_Temp.ani_target;
            Dictionary<Game_Summon, Vector2> summonPositions = SummonPositions(appliesToTarget.SummonedBattlers.ToArray());
            Vector2 pos = summonPositions[summoned_battler];

            Sprite_BattleCharacter parent = (from sprite in actor_sprites where sprite.battler == appliesToTarget select sprite).First();
            parent.SummonedCharacters.Add(summoned_battler, animationForBattler(summoned_battler, parent, pos));
        }

        private void determineSummonStartingPos(Game_Summon summoned_battler, Sprite_BattleCharacter parent, Dictionary<Game_Summon, Vector2> summonPositions, Vector2 newPos)
        {
        }

        internal void RemoveSummon(Game_Summon summoned_battler)
        {
            Game_Battler battlerFound = Game_Temp.ani_target;

            Sprite_BattleCharacter parent = (from sprite in actor_sprites where sprite.battler == battlerFound select sprite).First();
            Sprite_Base finishedSummon = parent.SummonedCharacters[summoned_battler];
            // Only Sprite_Character summons are sent off. Their target is above the screen at
            // -(viewport height - 30), and they leave the dictionary; other kinds stay in it.
            if (finishedSummon is Sprite_Character)
            {
                ((Sprite_Character)finishedSummon).targetPosition = new Vector2(((Sprite_Character)finishedSummon).x, -(Globals.Device.Viewport.Height - 30));
                parent.SummonedCharacters.Remove(summoned_battler);
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// The flash over the whole battle: on, its colour, frames left and the frame it began.
        /// </summary>
        public bool GlobalFlash;
        public Color GlobalFlashColor = new Color(255, 255, 255, 255);
        public int GlobalFlashDuration;
        public int GlobalFlashInit;

        /// <summary>
        /// Seconds one update stands for, at 60 updates a second.
        /// </summary>
        const float Waypoints = 1 / 60f;

        /// <summary>
        /// The item of the action whose effects are shown.
        /// </summary>
        internal UsableItem anim_uitem;

        /// <summary>
        /// The sprites from the lowest z to the highest; equal z keep their order.
        /// </summary>
        private static List<Sprite_BattleCharacter> SortByZ(List<Sprite_BattleCharacter> sprites)
        {
            return sprites.OrderBy(sprite => sprite.z).ToList();
        }

        /// <summary>
        /// Where each summon stands: beside the summoner (Game_Temp.ani_target), 48 pixels apart
        /// to its right, every second one a half step higher.
        /// </summary>
        private Dictionary<Game_Summon, Vector2> SummonPositions(Game_Summon[] summons)
        {
            Dictionary<Game_Summon, Vector2> positions = new Dictionary<Game_Summon, Vector2>();
            Sprite_BattleCharacter parent = Game_Temp.ani_target.sprite;
            for (int i = 0; i < summons.Length; i++)
            {
                // With the summoner at (100, 200), the first summon stands at (148, 200), the
                // second at (196, 176) and the third at (244, 200).
                positions[summons[i]] = new Vector2(parent.x + 48 * (i + 1), parent.y - (i % 2) * 24);
            }
            return positions;
        }

        /// <summary>
        /// The sprite of a summon, standing at pos in front of its summoner.
        /// </summary>
        private static Sprite_Base animationForBattler(Game_Summon summoned_battler, Sprite_BattleCharacter parent, Vector2 pos)
        {
            Sprite_BattleCharacter sprite = new Sprite_BattleCharacter(summoned_battler);
            sprite.x = (int)pos.X;
            sprite.y = (int)pos.Y;
            sprite.z = parent.z;
            sprite.update();
            return sprite;
        }
    }
}
