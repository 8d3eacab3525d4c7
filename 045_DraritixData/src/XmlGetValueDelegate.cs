using System.Xml;

using Draritix.Basics;

namespace Draritix.Data
{
  /// <summary>
  /// Method definitie in lambda-form voor het verkrijgen van een XML attribuut in een gegeven type.
  /// </summary>
  /// <param name="owner">Eigenaar actieve verbinding database in Draritix Producten (GlobalState).</param>
  /// <param name="executionOptions">Uitvoeringsmodus van deze SQL-instructie.</param>
  /// <param name="sqlExecutionStep">De SQL uitvoeringsstap die deze activiteit voor heeft.</param>
  /// <param name="xmlNode">Het XML-element dat het array attribuut bevat.</param>
  /// <param name="objectDefinition">De bij het te lezen object behorende datadictionary informatie.</param>
  /// <param name="fieldName">Attribuutnaam in XML.</param>
  /// <param name="additionInformation">Aanvullende informatie van het record.</param>
  /// <param name="row">De te vullen rij.</param>
  /// <param name="fields">Databasekolommen.</param>
  /// <param name="field">Databasekolom.</param>
  /// <returns>Het in <c>DataStorageType</c> van het <c>xmlField</c> object verkregen attribuut getypeerd.</returns>
  public delegate object XmlGetValueDelegate(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    XmlNode xmlNode,
    ObjectDefinition objectDefinition,
    string fieldName,
    AdditionalResultInformation additionInformation,
    ISparseArray row,
    XmlDatabaseColumnDefinitionCollection fields,
    XmlDatabaseColumnDefinition field);
}
