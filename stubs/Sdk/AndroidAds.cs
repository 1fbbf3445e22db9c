// Stands for the ad SDKs on the device: GDT (methods of the current activity, replies by message) and Sigmob
// (com.sigmob.windad.*, replies through the listener proxy). Each serves a blank ad that loads on a later frame,
// and when shown plays to its end and closes; GDT loads nothing before InitGDT has its placement ids. AdFill = false
// makes every load fail (no fill).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandIn {
    // One ad placement: loads on a later frame, is ready, and is used up when shown.
    public class AdSlot {
        private bool loading;

        public bool Ready { get; private set; }

        public void Load(Action<bool> loaded = null) {
            if (Ready || loading)
                return;
            loading = true;
            Later.Run(() => {
                loading = false;
                Ready = Android.AdFill;
                loaded?.Invoke(Ready);
            });
        }

        public bool Show(Action played) {
            if (!Ready)
                return false;
            Ready = false;
            Later.Run(played);
            return true;
        }
    }

    public static partial class Android {
        public static bool AdFill = true;
        private static readonly Dictionary<string, AdSlot> slots = new Dictionary<string, AdSlot>();

        public static AdSlot Slot(string name) {
            if (!slots.TryGetValue(name, out var slot))
                slots[name] = slot = new AdSlot();
            return slot;
        }

        private static void InstallAds(JavaFake activity) {
            slots.Clear();
            string videoTarget = null;
            bool gdt = false;
            // InitGDT enables GDT loading only when it gets exactly five arguments; a later call
            // with another count turns it off again.
            activity
                .On("InitGDT", a => gdt = a.Length == 5)
                .On("LoadCP", _ => { if (gdt) Slot("gdt.cp").Load(); return null; })
                .On("GetHaveCP", _ => Slot("gdt.cp").Ready)
                .On("ShowCP", a => {
                    string target = (string)a[0];
                    return Slot("gdt.cp").Show(() => SendMessage(target, "CPBack", "ADClosed"));
                })
                .On("LoadVideoAD", a => { videoTarget = (string)a[0]; if (gdt) Slot("gdt.video").Load(); return null; })
                .On("IsShowVideo", _ => Slot("gdt.video").Ready ? 1 : 0)
                .On("ShowVideoAD", _ => {
                    string target = videoTarget;
                    return Slot("gdt.video").Show(() => {
                        SendMessage(target, "VideoBack", "onReward");
                        SendMessage(target, "VideoBack", "onADClose");
                    });
                });

            var sdk = new JavaFake().On("startWithOptions", _ => true);
            classes["com.sigmob.windad.WindAds"] = new JavaFake().On("sharedAds", _ => sdk);
            constructors["com.sigmob.windad.rewardedVideo.WindVideoAdRequest"] = a => new JavaFake().On("getPlacementId", _ => a[0]);

            AndroidJavaProxy listener = null;
            var video = new JavaFake();
            video
                .On("setWindRewardedVideoAdListener", a => listener = (AndroidJavaProxy)a[0])
                .On("loadAd", a => {
                    string id = (string)((JavaFake)a[0]).Call("getPlacementId", null);
                    Slot("sigmob." + id).Load(ok => {
                        if (ok) {
                            listener?.Invoke("onVideoAdPreLoadSuccess", new object[] { id });
                            listener?.Invoke("onVideoAdLoadSuccess", new object[] { id });
                        }
                        else {
                            // Every failed load reports this same error, code 1, whatever the
                            // cause.
                            var error = new JavaFake().On("toString", _ => "WindAdError: no ad fill").On("getErrorCode", _ => 1);
                            listener?.Invoke("onVideoAdLoadError", new object[] { error, id });
                        }
                    });
                    return true;
                })
                .On("isReady", a => Slot("sigmob." + a[0]).Ready)
                .On("show", a => {
                    string id = (string)(a[1] as JavaFake)?.Call("getPlacementId", null);
                    return id != null && Slot("sigmob." + id).Show(() => {
                        listener?.Invoke("onVideoAdPlayStart", new object[] { id });
                        listener?.Invoke("onVideoAdPlayEnd", new object[] { id });
                        listener?.Invoke("onVideoAdClosed", new object[] { new JavaFake().On("isComplete", _ => true), id });
                    });
                });
            classes["com.sigmob.windad.rewardedVideo.WindRewardedVideoAd"] = new JavaFake().On("sharedInstance", _ => video);
        }
    }
}
