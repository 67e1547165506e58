/*
 * Holds the normal window size and shrinks each dimension to the screen's work area whenever a
 * different size is assigned.
 */
using System.Windows;

namespace LANMEVEX.Core.Klassen
{
	public class Systemparameter
	{
		private Size _normaleFenstergroesse;

		public Systemparameter()
		{

		}

		public Size NormaleFenstergroesse
		{
			get { return _normaleFenstergroesse; }
			set
			{
				if (_normaleFenstergroesse != value)
				{
					// The value is stored first and then clamped, for example 2000x900 on a
					// 1920x1040 work area is kept as 1920x900.
					_normaleFenstergroesse = value;

					if (SystemParameters.WorkArea.Width < _normaleFenstergroesse.Width)
					{
						_normaleFenstergroesse.Width = SystemParameters.WorkArea.Width;
					}

					if (SystemParameters.WorkArea.Height < _normaleFenstergroesse.Height)
					{
						_normaleFenstergroesse.Height = SystemParameters.WorkArea.Height;
					}
				}
			}
		}
	}
}
