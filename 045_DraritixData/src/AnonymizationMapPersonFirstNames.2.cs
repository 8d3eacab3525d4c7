using System;
using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
/// Map to replace person first names by generated ones.
/// </summary>
public class AnonymizationMapPersonFirstNames : AnonymizationMapStrings
{
  #region Constructor

  /// <summary>
  /// Constructor.
  /// </summary>
  public AnonymizationMapPersonFirstNames()
    : base(
        new List<String>
        {
          "Jan",
          "Kees",
          "Piet",
          "Klaas",
          "Theo",
          "Jansen",
          "Corrie",
          "Truus",
          "Els",
          "Ans",
          "Toos",
          "Gerard",
          "Arnold",
          "Wim",
          "Dirk",
          "Henk",
          "Bart",
          "Afra",
          "Aaly",
          "Aang",
          "Aardie",
          "Elzbieta",
          "Angela",
          "Christina",
          "Paulina",
          "Paula",
          "Jolanta",
          "Theresa",
          "Katarzyna",
          "Leonard",
          "André",
          "Antoni",
          "Alex",
          "Peter",
          "Pieter",
          "Ali",
          "Mourad",
          "Youssef",
          "Jesse",
          "Thomas",
          "Bruno",
          "Lucas",
          "Evelijne",
          "Luca",
          "Charlotte",
          "Lucie",
          "Mila",
          "Sophie",
          "Sara"
        })
  {
  }

  #endregion Constructor
}
