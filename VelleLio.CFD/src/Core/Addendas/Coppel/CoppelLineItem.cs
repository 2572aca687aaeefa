/*
 * Describes one addenda line item for XmlSerializer, with type and number as attributes and every
 * other field as a nested object, plus an observable list of such items. The nested members carry
 * no XmlElement, so each is written under its property name (for example TradeItemIdentification)
 * rather than under its type's XmlRoot name. XmlRoot on a type only applies when that type is
 * serialized as the document root. Members left null produce no element.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
  [Serializable]
  [XmlRoot(ElementName="lineItem")]
    public class lineItem
  {
    private string type;

    /// <summary>
    /// Both attributes are strings written exactly as given; no format is enforced here.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("type")]
    public string Type
    {
        get { return type; }
        set { type = value; }
    }

    private string _number;
    [System.Xml.Serialization.XmlAttribute("number")]
    public string Number
    {
        get { return _number; }
        set { _number = value; }
    }

    private tradeItemIdentification _tradeItemIdentification;
    public tradeItemIdentification TradeItemIdentification
    {
      get { return _tradeItemIdentification; }
      set { _tradeItemIdentification = value; }
    }

    private alternateTradeItemIdentification _alternateTradeItemIdentification;
    public alternateTradeItemIdentification AlternateTradeItemIdentification
    {
        get { return _alternateTradeItemIdentification; }
        set { _alternateTradeItemIdentification = value; }
    }

    private tradeItemDescriptionInformation _tradeItemDescriptionInformation;
    public tradeItemDescriptionInformation TradeItemDescriptionInformation
    {
      get { return _tradeItemDescriptionInformation; }
      set { _tradeItemDescriptionInformation = value; }
    }

    private invoicedQuantity _invoicedQuantity;
    public invoicedQuantity InvoicedQuantity
    {
      get { return _invoicedQuantity; }
      set { _invoicedQuantity = value; }
    }

    private grossPrice _grossPrice;
    public grossPrice GrossPrice
    {
      get { return _grossPrice; }
      set { _grossPrice = value; }
    }

    private netPrice _netPrice;
    public netPrice NetPrice
    {
      get { return _netPrice; }
      set { _netPrice = value; }
    }

    private modeloInformation _modeloInformation;
    public modeloInformation ModeloInformation
    {
        get { return _modeloInformation; }
        set { _modeloInformation = value; }
    }

    private allowanceCharge _allowanceCharge;
    public allowanceCharge AllowanceCharge
    {
        get { return _allowanceCharge; }
        set { _allowanceCharge = value; }
    }

    private totalLineAmount _totalLineAmount;
    public totalLineAmount TotalLineAmount
    {
        get { return _totalLineAmount; }
        set { _totalLineAmount = value; }
    }

    /// <summary>
    /// Like the other nested members, this is written as a DetCaractsFisicas element only when it
    /// is set.
    /// </summary>
    private DetCaractsFisicas _detCaractsFisicas;
    public DetCaractsFisicas DetCaractsFisicas
    {
        get { return _detCaractsFisicas; }
        set { _detCaractsFisicas = value; }
    }
  }

    /// <summary>
    /// ObservableCollection raises a change notification on every add, remove, replace or move, so
    /// anything bound to it can follow edits. This class adds no members of its own.
    /// </summary>
    public class ListLineItem : ObservableCollection<lineItem>
    {

    }
}
