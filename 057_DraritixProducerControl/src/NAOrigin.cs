/*
 * Lists eighteen origins, numbered 0 through 17 without gaps, covering missing model, data context
 * or connection, missing or invalid parameter values, invalid division, year, period, date and
 * account inputs, inaccessible partitions and no data.
 */
namespace Draritix.Producer.Control
{
    public enum NAOrigin
    {
        NoModelAndOpenConnection = 0,
        MissingFieldName = 1,
        MissingEntityFields = 2,
        MissingParameterValue = 3,
        NoData = 4,
        PartitionsInaccessible = 5,
        InvalidExactOnlineDivisionSpecification = 6,
        InvalidExactOnlineYear = 7,
        InvalidExactOnlinePeriod = 8,
        InvalidExactOnlineAccountCode = 9,
        InvalidParameterValue = 10,
        InvalidExactOnlineClassificationLevelsIncluded = 11,
        InvalidExactOnlineDate = 12,
        MissingModelDataContextAndConnected = 13,
        MissingModelAndDataContext = 14,
        MissingModel = 15,
        MissingModelAndConnected = 16,
        /// <summary>
        /// Every value is explicit, so adding new ones after 17 leaves existing numbers unchanged.
        /// </summary>
        CalculationAborted = 17,
    }
}
