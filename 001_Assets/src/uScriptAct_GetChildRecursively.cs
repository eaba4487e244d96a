/*
 * Looks up a child transform by name under a root GameObject and returns its world position, with
 * Success and Failed reporting whether the lookup found anything. If the root's FightBase supplies
 * an animation event handler, the handler's bind points are searched; otherwise DRAVEVANHelper
 * searches the root's children.
 */
using UnityEngine;
using Assets.Core.Helper;

    [FriendlyName("get child GameObject position by name recursively")]
    [NodeDescription("Delays execution of a script but can also fire off an immediate response.\n \nDuration: Amount of time (in seconds) to delay.")]
    [NodePath("Actions/GameObjects")]
    [NodeCopyright("Copyright 2012 by DRAVEVAN Studios China")]
    [NodeToolTip("Delays execution of a script.")]
    [NodeAuthor("DRAVEVAN Studios China", "http://www.studio.example")]
    [NodeHelp("http://uscript.net/manual/node_delay.html")]
    public class uScriptAct_GetChildRecursively : uScriptLogic
    {
        bool succss = false;

        public uScriptAct_GetChildRecursively()
        {
        }

        public Vector3 In(GameObject root, string name)
        {
            // Reset on each call so a previous success does not carry over.
            succss = false;
            // Stays the zero vector when nothing is found, so check Success before using the
            // result.
            Vector3 v = new Vector3();
            FightBase fb = root.GetComponent<FightBase>();
            AnimationEventHandler ach =null;
            if(fb != null)
            {
                ach = fb.getAnimationEventHandler();
            }
            Transform gobj = null;
            // Once a handler exists, a null from its lookup is final; the helper search is not
            // tried.
            if(ach!=null)
            {
                gobj = ach.getBindPointbyName(name);
            }
            else
            {
               gobj =  DRAVEVANHelper.GetChildRecursively(root, name);
            }

            if (gobj != null)
            {
                succss = true;
                v = gobj.position;
            }

            return v;
                
        } 

        public bool Success
        {
            get{ return succss == true; }

        }

        public bool Failed
    {
        get{ return !succss; }
         
        }
      
    }
