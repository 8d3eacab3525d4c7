using System;
using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
/// Map to replace person last names (family names) by generated ones.
/// </summary>
public class AnonymizationMapPersonLastNames : AnonymizationMapStrings
{
  #region Constructor

  /// <summary>
  /// Constructor.
  /// </summary>
  public AnonymizationMapPersonLastNames()
    : base(
        new List<String>()
        {
          "de Jong",
          "Jansen",
          "de Vries",
          "van den Berg",
          "van Dijk",
          "Bakker",
          "Janssen",
          "Visser",
          "Smit",
          "Meijer",
          "de Boer",
          "Mulder",
          "de Groot",
          "Bos",
          "Vos",
          "Peters",
          "Hendriks",
          "van Leeuwen",
          "Dekker",
          "Brouwer",
          "de Wit",
          "Dijkstra",
          "Smits",
          "de Graaf",
          "van der Meer",
          "Kromkamp",
          "van der Heijden",
          "Scholten",
          "Braam",
          "van Loon",
          "van Oosten",
          "van Steenwijk",
          "Wolterink",
          "Nagtegaals",
          "Oberendervan Gelderen",
          "Raaisberg",
          "Stuifzand",
          "Ottenhoff",
          "van der Veen",
          "van den Berg",
          "Geerligs",
          "van der Tuin",
          "Boekema",
          "Westerveld",
          "Bloembergen",
          "Dam",
          "van Dalen",
          "van der Vlies",
          "Barker",
          "Smedes",
          "van Beers",
          "Koolhaas",
          "Goudriaan",
          "Osinga",
          "Vester",
          "van Baal",
          "Kroeske",
          "van Essen",
          "Hellendoorn",
          "Rijpstra",
          "Lammers"
        })
  {
  }

  #endregion Constructor
}
