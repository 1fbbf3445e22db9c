/*
 * Represents one faction: its id, name and headcount, a reputation and a relation value held in
 * wrapper objects, a life status, an alliance flag and an action counter. Count is one way a
 * faction dies, since dropping it to zero or below sets status 0; SetDeath does so directly. Init
 * and Pack round-trip every field except the action counter.
 */
using System.Collections;

namespace TribeMaster.Data
{
    //势力数据（对应每个势力数据）
    public class SocialData : BasicInfo
    {
        private int _id;
        private string _name;
        private int _action; //1次指令（每回合需重置）
        private int _count; //数量
        private IntInfo _repute;
        private FloatInfo _relation;
        /// <summary>
        /// Both constructors start this at 1, not 2.
        /// </summary>
        private int _status; //状态（0：死亡，1：悬置警剿，2：正常）
        private int _isally; //是否结盟

        public SocialData()
        {
            _id = 0;
            _action = 0;
            _name = string.Empty;
            _count = 0;
            _status = 1;
            _isally = 0;
            _repute = new IntInfo(0, -100, 100);
            _relation = new FloatInfo(0, -100, 100);
        }

        public SocialData(int id, string name, int count, int repute)
        {
            _id = id;
            _action = 0;
            _name = name;
            _count = count;
            _status = 1;
            _isally = 0;
            _repute = new IntInfo(repute, -100, 100);
            _relation = new FloatInfo(0, -100, 100);
        }

        public int ID
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Any value at or below 0 stores 0 and sets status 0. A later positive value restores the
        /// count but not the status, so Count = -5 followed by Count = 3 leaves 3 members with
        /// status still 0.
        /// </summary>
        public int Count
        {
            get { return _count; }
            set {
                _count = value;
                if (_count <= 0) {
                    _count = 0;
                    _status = 0;    //死亡
                }
            }
        }
        public int Repute
        {
            get { return _repute.Value; }
            set { _repute.Update(value); }
        }

        public int Relation
        {
            get { return _relation.Intv; }
        }

        public int Status
        {
            get { return _status; }
        }

        public int IsAlly
        {
            get { return _isally; }
        }

        public void SetAlly()
        {
            _isally = 1;
        }

        public void SetUnally()
        {
            _isally = 0;
        }

        public void SetDeath()
        {
            _status = 0;    //死亡
        }

        public bool CanAction()
        {
            return _status != 0 && _action == 0;    //非死亡且未指令过
        }

        /// <summary>
        /// True while the relation's stored Value is still below the wrapper's Max.
        /// </summary>
        public bool CanRelate()
        {
            return _relation.Value < _relation.Max;
        }

        /// <summary>
        /// Any value above 0 blocks CanAction until ResetAction or Reset sets it back to 0.
        /// </summary>
        public void AddAction()
        {
            _action++;
        }

        public void ResetAction()
        {
            _action = 0;
        }

        public void ChangeRelation(float value)
        {
            _relation.Change(value);
        }

        public bool CheckRelation(float value)
        {
            return _relation.Check(value);
        }

        public void Reset()
        {
            _action = 0;
        }

        public override void Init()
        {
            Reset();
        }

        /// <summary>
        /// Reset clears only the action counter, so on a reused object each key missing from the
        /// table keeps the field's current value rather than a default. _count and _status are
        /// assigned directly, skipping the death rule in the Count setter.
        /// </summary>
        public override void Init(Hashtable table)
        {
            Reset();
            if (table == null)
                return;
            _id = !table.ContainsKey("id") ? _id : int.Parse(table["id"].ToString());
            _name = !table.ContainsKey("name") ? _name : table["name"].ToString();
            _count = !table.ContainsKey("count") ? _count : int.Parse(table["count"].ToString());
            // Loading assigns Value directly, while the Repute setter goes through Update.
            _repute.Value = !table.ContainsKey("repute") ? _repute.Value : int.Parse(table["repute"].ToString());
            _relation.Value = !table.ContainsKey("relation") ? _relation.Value : float.Parse(table["relation"].ToString());
            _status = !table.ContainsKey("status") ? _status : int.Parse(table["status"].ToString());
            _isally = !table.ContainsKey("isally") ? _isally : int.Parse(table["isally"].ToString());
        }

        /// <summary>
        /// _action is not packed, so a loaded faction that is not dead can act again.
        /// </summary>
        public override Hashtable Pack()
        {
            return new Hashtable
            {
                {"id", _id},
                {"name", _name},
                {"count", _count},
                {"repute", _repute.Value},
                {"relation", _relation.Value},
                {"status", _status},
                {"isally", _isally}
            };
        }
    }
}
