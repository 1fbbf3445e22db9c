// Declarations waiting for issue 8 (README lists them); each body throws until that issue lands.
using UnityEngine;

public class ResetControl : FormControl
{
    protected override void OnShow() { throw new System.NotImplementedException("issue 8"); }
}

public class SocialControl : FormControl
{
    protected override void OnShow() { throw new System.NotImplementedException("issue 8"); }
}

public class SetupControl : FormControl
{
    protected override void OnShow() { throw new System.NotImplementedException("issue 8"); }
}

public class RankControl : FormControl
{
    protected override void OnShow() { throw new System.NotImplementedException("issue 8"); }
}

public class RecomControl : FormControl
{
    protected override void OnShow() { throw new System.NotImplementedException("issue 8"); }
}
