/*
 * Settles the player tribe's own side after a battle. A total loss ends the stage. A nonzero gain
 * or loss first shows a notice listing the asset rewards or losses that were rolled. Every other
 * path then reaches HandleAlloc, which either opens the allocation panel or ends the event.
 * SettleSelf is the entry point: HandleGain builds the notice text and calls HandleAsset once for
 * each configured item that passes its roll, and HandleAsset gives goods or tech to the tribe only
 * on the winning branch. The event finishes through the inherited OnClick, either called directly
 * or passed as the allocation panel's callback.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using TribeMaster;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class SocialBattleRHandler : SocialEventHandler
    {    
        protected NoticeControl _notice_control;
        protected BattleControl _battle_control;
        protected AllocControl _alloc_control;

        public SocialBattleRHandler(TribeInfo tribe, PopupControl control, IEventManager manager, 
            NoticeControl notice_control, BattleControl battle_control, AllocControl alloc_control) : base(tribe, control, manager)
        {
            this._notice_control = notice_control;
            this._battle_control = battle_control;
            this._alloc_control = alloc_control;
        }

        protected void SettleSelf(FightPack pack)
        {      
            // Losing every unit (Count equal to Loss) finishes the event and then ends the stage
            // with a fight ending; no notice or allocation follows.
            if (pack.Count == pack.Loss)
            {
                OnClick();
                StageManager.Instance.HandleEnd(EndingType.Fight, -1);
            }
            else if (pack.Gain > 0)
            {
                // The Show callback and the close callback (given 5) both lead to HandleAlloc; a
                // positive Gain builds the reward text.
                _notice_control.Show(delegate()
                {
                    HandleAlloc(pack);
                });
                _notice_control.SetContent(HandleGain(pack, true)).SetClose(delegate()
                {
                    HandleAlloc(pack);
                }, 5);
            }
            else if (pack.Gain < 0)
            {
                // A negative Gain builds the loss text, and HandleGain prints the amount as a
                // positive number.
                _notice_control.Show(delegate()
                {
                    HandleAlloc(pack);
                });
                _notice_control.SetContent(HandleGain(pack, false)).SetClose(delegate()
                {
                    HandleAlloc(pack);
                }, 5);
            }      
            else
            {
                // Zero gain skips the notice and goes straight to allocation.
                HandleAlloc(pack);
            }
        }

        /// <summary>
        /// Returns one line naming the asset kind and the picked item. It returns an empty string
        /// when nothing is picked or when the type is not Goods, Tech or Figure. With contain
        /// false, picked goods are added with amount 0f and picked tech is added as snatched;
        /// figures are never added here.
        /// </summary>
        private string HandleAsset(FightGain conf, bool contain)
        {
            ConfManager conf_manager = ConfManager.Instance;
            SocialAsset asset = conf_manager.SocialAssets[conf.type]; 
            switch ((AssetType)conf.type)
            {
                case AssetType.Goods:
                    GoodsItem goods = RandomGoods(contain);
                    if (goods == null)
                    {
                        return string.Empty;
                    }

                    if (!contain)
                    {
                        _tribe_info.GoodsInfo.AddGoods(goods.id, 0f);
                    }

                    return string.Format(conf_manager.ShowInfos["AssetDesc"], asset.name, goods.name);

                case AssetType.Tech:
                    FieldTech tech = RandomTech(contain);
                    if (tech == null)
                    {
                        return string.Empty;
                    }

                    if (!contain)
                    {
                        _tribe_info.TechInfo.AddTech(tech.id, tech.field, SourceType.Snatch);
                    }

                    return string.Format(conf_manager.ShowInfos["AssetDesc"], asset.name, tech.name);

                case AssetType.Figure:
                    FigureData figure = RandomFigure(contain);
                    if (figure == null)
                    {
                        return string.Empty;
                    }

                    return string.Format(conf_manager.ShowInfos["AssetDesc"], asset.name, figure.Name);
                default:
                    break;
            }
            return string.Empty;
        }

        private string HandleGain(FightPack pack, bool flag)
        {
            StringBuilder builder = new StringBuilder();
            ConfManager conf = ConfManager.Instance;
            int fortune = _tribe_info.Fortune.Value;
            // The reward table is chosen by the fortune level, not by the raw fortune value.
            int level = conf.GetTribeFortune(fortune).level;
            if (flag)
            {
                builder.Append(string.Format(conf.ShowInfos["FightGain1"], pack.Gain));
                // With no table for this level, the notice holds only the headline amount.
                if (!conf.FightGains.ContainsKey(level))
                {
                    return builder.ToString();
                }

                foreach (FightGain item in conf.FightGains[level])
                {
                    // An item is kept only when the roll is below its win_rate, so a win_rate of 0
                    // never keeps it.
                    if (conf.Random(0, 100) >= item.win_rate)
                    {
                        continue;
                    }
                    // The newline is added before each kept item even when HandleAsset returns an
                    // empty string.
                    builder.Append("\n");
                    // HandleAsset gets !flag, so on this winning branch contain is false and the
                    // picked goods or tech are given to the tribe.
                    builder.Append(HandleAsset(item, !flag));
                }
            }
            else
            {
                builder.Append(string.Format(conf.ShowInfos["FightGain2"], -pack.Gain));
                if (!conf.FightGains.ContainsKey(level))
                {
                    return builder.ToString();
                }

                foreach (FightGain item in conf.FightGains[level])
                {
                    // Losses roll against fail_rate instead, and contain is true, so HandleAsset
                    // names the item without adding anything to the tribe.
                    if (conf.Random(0, 100) >= item.fail_rate)
                    {
                        continue;
                    }
                    builder.Append("\n");
                    builder.Append(HandleAsset(item, !flag));
                }
            }
            return builder.ToString();
        }

        private void HandleAlloc(FightPack pack)
        {
            // Any net change opens the allocation panel with its close button hidden and OnClick
            // as its callback. For example, Gain 5 and Loss 2 give delta 3. Gain 3 and Loss 3 give
            // 0, which finishes the event at once.
            int delta = pack.Gain - pack.Loss;
            if (delta != 0)
            {
                _alloc_control.Show(OnClick);
                _alloc_control.HideClose();
            }
            else
            {
                OnClick();
            }
        }
    }
}
