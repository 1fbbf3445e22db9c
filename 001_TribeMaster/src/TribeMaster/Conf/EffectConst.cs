namespace TribeMaster.Conf
{
	public class EffectConst
	{
		/// <summary>
		/// Added to an effect key to get the key of its percentage bonus, e.g. 12 and 10012.
		/// </summary>
		public const int ValueToRate = 10000;
		/// <summary>
		/// Added to a field id to get the effect key of that field's figure break points.
		/// </summary>
		public const int FieldToFigure = 1100;
		/// <summary>
		/// Added to a field id to get the effect key of that field's study speed bonus.
		/// </summary>
		public const int FieldToStudyDR = 10200;
	}
}
