/*
 * Plays out a battle as a text log that grows every half second. Callers chain SetHelper,
 * SetAttacks and SetDefenses, then StartFight runs the FightThread coroutine. The two setters fill
 * shared dictionaries keyed by tribe ID with each side's losses and display names, and they record
 * which side the player's tribe (ID 0) is on. The coroutine spends the recorded losses in random
 * chunks until every tribe's loss is used up. It then picks win, draw or fail text from the
 * precomputed result and the player's side. OnHide stops the coroutine and clears this state so
 * the panel can be reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Data;
using TribeMaster.Conf;

public class BattleControl : FormControl
{
    #region 构造方法

    #endregion

    #region 属性变量

    /**
     * 战斗对话框
     */

    public Text ContentText;

    /// <summary>
    /// +1 when the player's tribe (ID 0) is among the attackers, -1 when it is among the defenders,
    /// and 0 when it is in neither list. It is multiplied with the result to choose the ending
    /// text.
    /// </summary>
    private int _self_direc;
    /// <summary>
    /// Threshold from GlobalInfos compared with a 0–100 roll each round. A loss round happens only
    /// when the roll is above it; otherwise an even round is logged.
    /// </summary>
    private int _fight_lossr;
    private string _self_tribe;
    private string _helper_enter;
    private string _attack_enter;
    private string _defense_enter;
    private string _start_fight;
    private string _fight_equal;
    private string _fight_loss;
    private string _end_fight;
    private string _win_result;
    private string _fail_result;
    private string _draw_result;
    private string _error_break;
    private SocialData _helper_data;
    private Coroutine _fight_coroutine;
    private List<FightPack> _attack_list;
    private List<FightPack> _defense_list;
    /// <summary>
    /// Per tribe ID, how much of its loss has already been logged. An entry is removed once its
    /// loss is fully logged, and the loss loop ends when this dictionary is empty.
    /// </summary>
    private Dictionary<int, int> _use_dict;
    /// <summary>
    /// Per tribe ID, the total loss from its FightPack. Only tribes with Loss above zero get an
    /// entry here or in _use_dict.
    /// </summary>
    private Dictionary<int, int> _all_dict;
    /// <summary>
    /// Display name per tribe ID. The setters fill it and every text builder reads it, so the
    /// setters must run before StartFight.
    /// </summary>
    private Dictionary<int, string> _name_dict;

    #endregion

    #region 方法函数

    #region 面板方法

    private void Awake()
    {
        _self_direc = 0;
        _helper_data = null;
        _attack_list = null;
        _defense_list = null;
        _fight_coroutine = null;
        // All text templates are read once here. The FightDescs strings are format strings that
        // FightThread fills in later.
        ConfManager confm = ConfManager.Instance;
        _fight_lossr = confm.GlobalInfos["FightLossR"];
        _self_tribe = confm.ShowInfos["SelfTribe"];
        _helper_enter = confm.FightDescs["HelperEnter"];
        _attack_enter = confm.FightDescs["AttackEnter"];
        _defense_enter = confm.FightDescs["DefenseEnter"];
        _start_fight = confm.FightDescs["StartFight"];
        _fight_equal = confm.FightDescs["FightEqual"];
        _fight_loss = confm.FightDescs["FightLoss"];
        _end_fight = confm.FightDescs["EndFight"];
        _win_result = confm.FightDescs["WinResult"];
        _fail_result = confm.FightDescs["FailResult"];
        _draw_result = confm.FightDescs["DrawResult"];
        _error_break = confm.FightDescs["ErrorBreak"];
        _use_dict = new Dictionary<int, int>();
        _all_dict = new Dictionary<int, int>();
        _name_dict = new Dictionary<int, string>();
    }

    /**
     * 点击OK按钮监听
     */

    public void OnOKClick()
    {
        Close();
    }

    protected override void OnShow()
    {
        gameObject.SetActive(true);
    }

    protected override void OnHide()
    {
        gameObject.SetActive(false);
        // Clearing the text and the per-battle state means a panel shown again starts with no
        // leftover tribes or losses.
        ContentText.text = string.Empty;
        _self_direc = 0;
        _helper_data = null;
        _attack_list = null;
        _defense_list = null;
        _use_dict.Clear();
        _all_dict.Clear();
        _name_dict.Clear();
        // Stopping the coroutine keeps a hidden panel from appending further lines, which would
        // otherwise land in the next battle's log.
        if(_fight_coroutine != null)
        {
            StopCoroutine(_fight_coroutine);
            _fight_coroutine = null;
        }
    }

    #endregion

    /**
     * 播放音效
     */

    public BattleControl PlaySound(string sound)
    {
        // Returns this so calls can be chained with the setters.
        SoundControl.Instance.PlayEffect(sound);
        return this;
    }

    /**
     * 设置援助信息
     */

    public BattleControl SetHelper(SocialData data)
    {
        _helper_data = data;
        return this;
    }

    /**
     * 设置进攻信息
     */

    public BattleControl SetAttacks(List<FightPack> list)
    {
        _attack_list = list;
        foreach(FightPack pack in list)
        {
            // Tribes with no loss still get a name but never enter the loss loop.
            if (pack.Loss > 0)
            {
                _use_dict[pack.ID] = 0;
                _all_dict[pack.ID] = pack.Loss;
            }
            // ID 0 is the player's own tribe; see GetTribeName.
            if (pack.ID == 0)
                _self_direc = 1;
            _name_dict[pack.ID] = GetTribeName(pack.ID);
        }
        return this;
    }

    /**
     * 设置防御信息
     */

    public BattleControl SetDefenses(List<FightPack> list)
    {
        _defense_list = list;
        foreach (FightPack pack in list)
        {
            if(pack.Loss > 0)
            {
                _use_dict[pack.ID] = 0;
                _all_dict[pack.ID] = pack.Loss;
            }
            if (pack.ID == 0)
                _self_direc = -1;
            _name_dict[pack.ID] = GetTribeName(pack.ID);
        }
        return this;
    }

    /**
     * 开始战斗
     */

    public void StartFight(FightCalc conf)
    {
        // SetAttacks and SetDefenses must be called first, because FightThread reads Count on both
        // lists.
        ContentText.text = string.Empty;
        _fight_coroutine = StartCoroutine(FightThread(conf));
    }

    /**
     * 战斗线程协程
     */

    private IEnumerator FightThread(FightCalc conf)
    {
        // Empty until the first line is written, then a newline. This puts every line after the
        // first on its own row.
        string split = string.Empty;
        WaitForSeconds wait = new WaitForSeconds(0.5f);
        if(_helper_data != null)
        {
            AppendContent(string.Format(_helper_enter, _helper_data.Name));
            yield return wait;
            split = "\n";
        }
        // If either side has no packs, only the error line is shown and no result text follows.
        if(_attack_list.Count == 0 || _defense_list.Count == 0)
        {
            AppendContent(split + _error_break);
        }
        else
        {
            int power;
            // Arguments are evaluated left to right, so the out overload fills power before the
            // third argument reads it.
            AppendContent(split + string.Format(_attack_enter, GetFightInfo(_attack_list), GetFightInfo(_attack_list, out power), power));
            yield return wait;
            split = "\n";
            AppendContent(split + string.Format(_defense_enter, GetFightInfo(_defense_list), GetFightInfo(_defense_list, out power), power));
            yield return wait;
            AppendContent(split + _start_fight);
            yield return wait;
            List<int> list = new List<int>();
            ConfManager conf_manager = ConfManager.Instance;
            int loss_id = 0;
            // Each loss round picks a random tribe that still has unlogged loss. The loop ends
            // only once every such tribe has been removed.
            while(_use_dict.Count > 0)
            {
                if(_fight_lossr < conf_manager.Random(0, 100))
                {
                    list.Clear();
                    list.AddRange(_use_dict.Keys);
                    loss_id = list[conf_manager.Random(0, list.Count)];
                    int use_count = _use_dict[loss_id];
                    int all_count = _all_dict[loss_id];
                    int left_count = all_count - use_count;
                    // Chunk bounds are a quarter and three quarters of the total, capped at what
                    // is left and raised to at least 1. Example: a total of 10 with 0 used gives
                    // bounds 2 and 7. With 9 used, 1 is left, so both bounds become 1 and the last
                    // chunk removes the entry.
                    int loss_down = all_count / 4;
                    int loss_up = all_count * 3 / 4;
                    loss_down = loss_down > left_count ? left_count : loss_down;
                    loss_down = loss_down == 0 ? 1 : loss_down;
                    loss_up = loss_up > left_count ? left_count : loss_up;
                    loss_up = loss_up == 0 ? 1 : loss_up;
                    int loss_count = conf_manager.Random(loss_down, loss_up + 1);
                    // Only a chunk equal to the remaining amount removes the tribe; any other
                    // chunk is added to its used count.
                    if(loss_count == left_count)
                    {
                        _use_dict.Remove(loss_id);
                        _all_dict.Remove(loss_id);
                    }
                    else
                    {
                        _use_dict[loss_id] += loss_count;
                    }
                    AppendContent(split + string.Format(_fight_loss, _name_dict[loss_id], loss_count));
                    yield return wait;
                }
                else
                {
                    AppendContent(split + _fight_equal);
                    yield return wait;
                }
            }
            AppendContent(split + _end_fight);
            yield return wait;
            // The product of conf.result and _self_direc picks the text. 1 means the player's side
            // won, 0 means a draw (also when the player is in neither list), and anything else is
            // a loss. Example: result -1 with the player defending (-1) gives 1, so the win text
            // is shown.
            switch (conf.result * _self_direc)
            {
                case 1:
                    AppendContent(split + string.Format(_win_result, GetResultInfo(conf.attack_desc, _attack_list), GetResultInfo(conf.defense_desc, _defense_list)));
                    break;
                case 0:
                    AppendContent(split + string.Format(_draw_result, GetResultInfo(conf.attack_desc, _attack_list), GetResultInfo(conf.defense_desc, _defense_list)));
                    break;
                default:
                    AppendContent(split + string.Format(_fail_result, GetResultInfo(conf.attack_desc, _attack_list), GetResultInfo(conf.defense_desc, _defense_list)));
                    break;
            }
        }
    }

    /**
     * 获取部落名字
     */

    private string GetTribeName(int id)
    {
        // Positive IDs are other tribes, looked up in the social info with the Tribe suffix added.
        // 0 and below give the player's tribe name.
        if(id > 0)
        {
            return StageManager.Instance.TribeInfo.SocialInfo.GetSocial(id).Name + ConfManager.Instance.ShowInfos["Tribe"];
        }
        return _self_tribe;
    }

    /**
     * 获取参战信息
     */

    private string GetFightInfo(List<FightPack> list)
    {
        // Joins names with a full-width comma, with none after the last name; an empty list gives
        // an empty string.
        string info = string.Empty;
        FightPack pack = null;
        for(int i = 0; i < list.Count; ++i)
        {
            pack = list[i];
            if (i == list.Count - 1)
            {
                info += _name_dict[pack.ID];
            }
            else
            {
                info += (_name_dict[pack.ID] + "，");
            }
        }
        return info;
    }

    /**
     * 获取参战信息
     */

    private int GetFightInfo(List<FightPack> list, out int power)
    {
        // Returns the summed Count of all packs and passes the summed Power back through power. An
        // empty list gives 0 for both.
        power = 0;
        int count = 0;
        foreach(FightPack pack in list)
        {
            count += pack.Count;
            power += pack.Power;
        }
        return count;
    }

    /**
     * 获取结算信息
     */

    private string GetResultInfo(string desc, List<FightPack> list)
    {
        // Each pack's name is followed by desc formatted with its Loss and Gain. Entries are
        // separated by full-width commas, with none after the last.
        string info = string.Empty;
        FightPack pack = null;
        for (int i = 0; i < list.Count; ++i)
        {
            pack = list[i];
            if (i == list.Count - 1)
            {
                info += _name_dict[pack.ID] + string.Format(desc, pack.Loss, pack.Gain);
            }
            else
            {
                info += _name_dict[pack.ID] + string.Format(desc, pack.Loss, pack.Gain) + "，";
            }
        }
        return info;
    }

    /**
     * 添加消息
     */

    private void AppendContent(string msg)
    {
        // Appends with no separator; callers add split themselves.
        ContentText.text += msg;
    }

    #endregion
}
