/*
 * Records whether a GameObject counts as alive, judged by the current hit points of its FightBase
 * component, and exposes the result through the complementary Alive and Dead properties. Each call
 * to In updates the stored flag, so the properties reflect the most recent call.
 */
using UnityEngine;

[FriendlyName("Check GameObject Alive State")]
[NodeDescription("Delays execution of a script but can also fire off an immediate response.\n \nDuration: Amount of time (in seconds) to delay.")]
[NodePath("Actions/GameObjects")]

[NodeCopyright("Copyright 2012 by DRAVEVAN Studios China")]
[NodeToolTip("Delays execution of a script.")]
[NodeAuthor("DRAVEVAN Studios China", "http://www.studio.example")]
[NodeHelp("http://uscript.net/manual/node_delay.html")]
public class uScriptAct_GameObjectAlive : uScriptLogic
{
        /// <summary>
        /// Starts true, so Alive reads true until In reports otherwise.
        /// </summary>
        bool alive = true;
        public bool Alive
        {
            get{ return alive; }
         
        }

        public bool Dead
        {
            get{ return !alive; }
         
        }


        public uScriptAct_GameObjectAlive()
        {
        }


        public void In(  UnityEngine.GameObject gameObject )
        {

            if( gameObject == null)
            {
                alive = false;
                return;
            }

            // When the object has no FightBase, alive keeps whatever value the previous call left.
            FightBase fb = gameObject. GetComponent<FightBase>();
            if( fb != null)
            {
               
                int HP = fb.CurrentHP;
                

                // Zero counts as dead: HP 0 sets alive false, while HP 1 sets it true.
                if( HP <=0)
                {
                    alive = false;
                }
                else
                    alive = true;

            }
        }

      
    }
