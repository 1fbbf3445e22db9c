/*
 * Reads an age and a weight as whole numbers from one Hashtable row; both are required.
 */
using System.Collections;
namespace TribeMaster.Conf
{
	public class RandomFigure1
	{
		public RandomFigure1(Hashtable table)
		{
			this.age = int.Parse(table["age"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
		}
		public int age;
		public int weight;
	}
}
