namespace TribeMaster.Conf
{
	public class EffectConst
	{
		/// <summary>
		/// Fixed-point scale for rates, so a stored value of 2500 means a rate of 0.25.
		/// </summary>
		public const int ValueToRate = 10000;
		public const int FieldToFigure = 1100;
		public const int FieldToStudyDR = 10200;
	}
}
