// Declarations waiting for issue 6 (README lists them); each body throws until that issue lands.
using UnityEngine;

public class AchievManager
{
    public AchievManager(GameControl control) { throw new System.NotImplementedException("issue 6"); }
    public void Init() { throw new System.NotImplementedException("issue 6"); }
    public void Save() { throw new System.NotImplementedException("issue 6"); }
    public float GetEffect(int id) { throw new System.NotImplementedException("issue 6"); }
    public void AddStat(int stat, int count) { throw new System.NotImplementedException("issue 6"); }
    public void SetStat(int stat, int value) { throw new System.NotImplementedException("issue 6"); }
}

public class AchievControl : FormControl
{
    protected override void OnShow() { throw new System.NotImplementedException("issue 6"); }
}
