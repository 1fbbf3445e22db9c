/*
 * Holds the male and female headcount of one birth-year cohort, with the birth year as its
 * identity. After construction or load, UpdCount is the only method that changes the counts. Init
 * and Pack store the three numbers under "birth", "male_count" and "female_count".
 */
using System.Collections;

namespace TribeMaster.Data
{
    //成员数据（对应每个出生年的数据）
    public class MemberData : BasicInfo
    {
        private int _birth;
        private int _male_count;
        private int _female_count;

        public MemberData()
        {
            _birth = 0;
            _male_count = 0;
            _female_count = 0;
        }

        public MemberData(int birth)
        {
            _birth = birth;
            _male_count = 0;
            _female_count = 0;
        }

        public MemberData(int birth, int male_count, int female_count)
        {
            _birth = birth;
            _male_count = male_count;
            _female_count = female_count;
        }

        public int Birth
        {
            get { return _birth; }
        }

        public int MaleCount
        {
            get { return _male_count; }
        }

        public int FemaleCount
        {
            get { return _female_count; }
        }

        public int TotalCount
        {
            get { return _male_count + _female_count; }
        }

        //更新数量 （正数为增加，负数为减少，成功返回true，失败返回false）
        public bool UpdCount(int male_count, int female_count)
        {
            if (_male_count + male_count < 0) return false;
            if (_female_count + female_count < 0) return false;
            _male_count += male_count;
            _female_count += female_count;
            return true;
        }

        public void Reset()
        {
            _birth = 0;
            _male_count = 0;
            _female_count = 0;
        }

        public override void Init()
        {
            Reset();
        }

        public override void Init(Hashtable table)
        {
            // Fields are zeroed first, so any key missing from the table loads as 0, and a null
            // table leaves a zeroed cohort.
            Reset();
            if (table == null) return;
            _birth = !table.ContainsKey("birth") ? _birth : int.Parse(table["birth"].ToString());
            _male_count = !table.ContainsKey("male_count") ? _male_count : int.Parse(table["male_count"].ToString());
            _female_count = !table.ContainsKey("female_count") ? _female_count : int.Parse(table["female_count"].ToString());
        }

        public override Hashtable Pack()
        {
            return new Hashtable {
                {"birth", _birth},
                {"male_count", _male_count},
                {"female_count", _female_count},
            };
        }
    }
}
