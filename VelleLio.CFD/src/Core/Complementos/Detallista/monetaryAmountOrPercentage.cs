/*
 * Wraps a single rate object as the only child of monetaryAmountOrPercentage.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Complementos.Detallista
{
	[Serializable()]
	[XmlRoot(ElementName = "detallista:monetaryAmountOrPercentage")]
	public class monetaryAmountOrPercentage
	{
		private rate _rate;
		/// <summary>
		/// This property has no XmlElement attribute, so the child element is named Rate.
		/// </summary>
		public rate Rate
		{
			get { return _rate; }
			set { _rate = value; }
		}
	}
}
