/*
 * Drives a notice panel that shows messages held in GetServerTimeManager.PlacardInfo. OpenBg
 * slides the panel in with a TweenPosition and shows the newest message, and CloseBg slides it
 * back. onLeft and onRight page through the cached message list using the static counter number,
 * where 1 maps to the last stored entry. PlacardEvent subscribes ReUI to the manager's
 * Event_RePlacard so the panel refreshes when messages change. An empty list hides the panel and
 * its controls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using Assets.GameLogic.GameModules.ServerTime;
using Assets.Core;
using System.Security.Cryptography;

using UnityEngine;
using VersionAll;
using Facebook;
    public class Placard : MonoBehaviour
    {
        public GameObject bg;
        public GameObject btn;
        public GameObject right;
        public GameObject left;
        public GameObject X;
        public UILabel  index;
        public UILabel Desc;
        public UILabel Tip;
        /// <summary>
        /// True while the panel is open; ReUI only animates the arrow while the panel is closed.
        /// </summary>
        private bool winStart = false;
        /// <summary>
        /// Passed as the play direction. OpenBg plays forward and clears it, so a following CloseBg
        /// plays the tween in reverse and then sets it again.
        /// </summary>
        private bool check_Tween = true;
        List<string>  message =new List<string> ();
        /// <summary>
        /// 1-based position of the message on screen. Because it is static, it is shared by all
        /// instances.
        /// </summary>
        public static int number=0;
        public UISlicedSprite bgSprite;
        public UISlicedSprite btnArrow;

        void OpenBg ()
        {
            winStart=true;
            // Opening marks new messages as seen and stops the arrow animation.
            GetServerTimeManager.b_newMessage=false;
            animUIarrow(false);
            bg.SetActive (true);
            btn.SetActive (true);
            X.SetActive (true);
            // Turns off the collider on the button's second child while the panel is open; CloseBg
            // turns it back on.
            btn.transform.GetChild (1).GetComponent<BoxCollider>().enabled=false;
            Tip.text=Localization.GetString("chat_TIP")+"("+GetServerTimeManager.PlacardInfo.Count.ToString()+")";
            // Light tint for the open state; CloseBg switches to a grey tint.
            bgSprite.color=new Vector4(253f/255,229f/255,229f/255,1f);

            if(check_Tween)
            {
                bg.GetComponent<TweenPosition>().method=UITweener.Method.EaseIn;
                bg.GetComponent<TweenPosition>().duration=0.6f;
                bg.GetComponent<TweenPosition>().to=new Vector3(0,-3,0);
                bg.GetComponent<TweenPosition>().Play(check_Tween);
                check_Tween=false;
            }
            else
            {
                check_Tween=true;
            }
            if(GetServerTimeManager.PlacardInfo.Count>0)
            {
                ReMessage();
                // Shows the last entry, which is page 1. With 3 messages the index reads "1/3" and
                // Desc shows message[2]. ReMessage leaves number at 0, and onRight treats 0 as 1.
                Desc.text=message[GetServerTimeManager.PlacardInfo.Count-1];
                index.gameObject.SetActive(true);
                index.text="1/"+GetServerTimeManager.PlacardInfo.Count.ToString();
                right.SetActive (true);
                left.SetActive (true);
                btnArrow.transform.localEulerAngles=new Vector3(0,0,90);
            }else{
                Debug.LogError("执行清理 1");
                CloseBg();
                GetServerTimeManager.b_MessageClear=true;
                btn.SetActive (false);
                message.Clear();
                Desc.text=Localization.GetString("chat_noPlacard");
                index.gameObject.SetActive(false);
                right.SetActive (false);
                left.SetActive (false);
                bg.SetActive(false);
            }
        }
        public void CloseBg ()
        {
            winStart=false;
            Desc.text=string.Empty;
            X.SetActive (false);
            btn.transform.GetChild (1).GetComponent<BoxCollider>().enabled=true;
            bg.GetComponent<TweenPosition>().method=UITweener.Method.EaseInOut;
            bg.GetComponent<TweenPosition>().duration=0.6f;
            bg.GetComponent<TweenPosition>().from=new Vector3(0,410,0);
            bg.GetComponent<TweenPosition>().Play(check_Tween);
            check_Tween=true;
            bgSprite.color=new Vector4(107f/255,107f/255,107f/255,1f);
            btnArrow.transform.localEulerAngles=new Vector3(0,0,-90);
        }
        //重新获取公告
        void ReMessage()
        {
            // Rebuilds the cache in the dictionary's value order and resets the pager to 0. An
            // empty dictionary keeps the old list.
            if(GetServerTimeManager.PlacardInfo.Count!=0)
            {
                message.Clear();
                
                foreach(string D in GetServerTimeManager.PlacardInfo.Values)
                {
                    number=0;
                    message.Add(D);
                }
            }
        }

    
        public void PlacardEvent (bool check)
        {
            // Pass true to start listening for notice changes and false to stop; both refresh the
            // count in the tip.
            Tip.text=Localization.GetString("chat_TIP")+"("+GetServerTimeManager.PlacardInfo.Count.ToString()+")";
            if (check)
            {
             Module<GetServerTimeManager>.Instance.Event_RePlacard +=ReUI;
            }
            else
            {
              Module<GetServerTimeManager>.Instance.Event_RePlacard -=ReUI;
            }
        }
        public void animUIarrow (bool start)
        {
            if (GetServerTimeManager.b_newMessage)
            {
                btnArrow.GetComponent<TweenPosition>().enabled =start;
            }
            if (!GetServerTimeManager.b_newMessage)
            {
                btnArrow.GetComponent<TweenPosition>().enabled =start;
            }
        }
        void ReUI ()
        {
                // Any update resets the pager to the newest message, shown as 1/count.
                if(GetServerTimeManager.PlacardInfo.Count>0)
                {
                    if(!winStart)
                    {
                        animUIarrow(true);
                    }
                    btn.SetActive (true);
                    ReMessage();
                    Desc.text=message[GetServerTimeManager.PlacardInfo.Count-1];
                    index.gameObject.SetActive(true);
                    number=1;
                    index.text=number.ToString()+"/"+GetServerTimeManager.PlacardInfo.Count.ToString();
                    right.SetActive (true);
                    left.SetActive (true);
                }else if(GetServerTimeManager.PlacardInfo.Count==0||GetServerTimeManager.id==-1)
                {
                    Debug.LogError("ReUI Closebg");
                    CloseBg();
                    GetServerTimeManager.b_MessageClear=true;
                    btn.SetActive (false);
                    message.Clear();
                    Desc.text=Localization.GetString("chat_noPlacard");
                    index.gameObject.SetActive(false);
                    right.SetActive (false);
                    left.SetActive (false);
                    bg.SetActive(false);
                }
                Tip.text=Localization.GetString("chat_TIP")+"("+GetServerTimeManager.PlacardInfo.Count.ToString()+")";
        }
        void onLeft ()
        {
            // Moving left goes toward newer messages. Page n shows message[count - n], so with
            // count 3, page 2 shows message[1].
            if(number>1)
                {
                    number--;
                    index.text=number.ToString()+"/"+GetServerTimeManager.PlacardInfo.Count.ToString();
                    Desc.text=message[GetServerTimeManager.PlacardInfo.Count-number];
                }
        }
        void onRight ()
        {
            if(number==0)
            {
                number=1;
            }
                // Stops at count, where the oldest cached entry, message[0], is shown.
                if(number<GetServerTimeManager.PlacardInfo.Count)
                {
                    
                    number++;
                    index.text=number.ToString()+"/"+GetServerTimeManager.PlacardInfo.Count.ToString();
                    Desc.text=message[GetServerTimeManager.PlacardInfo.Count-number];
                }
        }
    }
