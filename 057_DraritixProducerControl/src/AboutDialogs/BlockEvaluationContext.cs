/*
 * Bundles the inputs for evaluating one block into a single object: the constructor takes eighteen
 * values and stores each in the private field of the same name. Nothing is checked, so null or
 * out-of-range values are kept as given. The collection fields keep the caller's own dictionaries,
 * list and bag rather than copies, so changes made on either side are seen by both.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;
using Draritix.Data.Interfaces;
using Draritix.Windows.Forms;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace AboutDialogs
{
  /// <summary>
  /// Holds the state used while evaluating a block.
  /// </summary>
  class BlockEvaluationContext
  {
    private Draritix.Producer.Control.iea_blocks_v block;
    private int firstIndex;
    private int secondIndex;
    private int thirdIndex;
    private ResultSet resultSet;
    private decimal amount;
    private int fourthIndex;
    private int fifthIndex;
    private int sixthIndex;
    private Draritix.Producer.Control.Point3d point;
    /// <summary>
    /// These dictionaries are kept by reference, so key lookups use whatever comparer the caller
    /// built them with.
    /// </summary>
    private Dictionary<string, FieldDefinition> fieldDefinitions;
    private Dictionary<string, Draritix.Producer.Control.iea_fields_v> fieldsByName;
    private Dictionary<string, Draritix.Producer.Control.Cube> cubesByName;
    private Dictionary<string, Draritix.Producer.Control.iea_blocks_v> blocksByName;
    private List<Draritix.Producer.Control.iea_fields_v> fields;
    private Dictionary<string, Draritix.Producer.Control.Cube> otherCubesByName;
    /// <summary>
    /// A ConcurrentBag accepts adds from several threads at once, so one bag can be handed to many
    /// contexts without extra locking.
    /// </summary>
    private ConcurrentBag<Draritix.Producer.Control.ExpressionChange> expressionChanges;
    private Draritix.Producer.Control.Cube cube;
    /// <summary>
    /// Six of the parameters are int indexes passed by position, so swapping two arguments at a
    /// call site still compiles but stores each index in the wrong field.
    /// </summary>
    public BlockEvaluationContext(Draritix.Producer.Control.iea_blocks_v block, int firstIndex, int secondIndex, int thirdIndex, ResultSet resultSet, decimal amount, int fourthIndex, int fifthIndex, int sixthIndex, Draritix.Producer.Control.Point3d point, Dictionary<string, FieldDefinition> fieldDefinitions, Dictionary<string, Draritix.Producer.Control.iea_fields_v> fieldsByName, Dictionary<string, Draritix.Producer.Control.Cube> cubesByName, Dictionary<string, Draritix.Producer.Control.iea_blocks_v> blocksByName, List<Draritix.Producer.Control.iea_fields_v> fields, Dictionary<string, Draritix.Producer.Control.Cube> otherCubesByName, ConcurrentBag<Draritix.Producer.Control.ExpressionChange> expressionChanges, Draritix.Producer.Control.Cube cube)
    {
      this.block = block; this.firstIndex = firstIndex; this.secondIndex = secondIndex; this.thirdIndex = thirdIndex; this.resultSet = resultSet; this.amount = amount; this.fourthIndex = fourthIndex; this.fifthIndex = fifthIndex; this.sixthIndex = sixthIndex; this.point = point; this.fieldDefinitions = fieldDefinitions; this.fieldsByName = fieldsByName; this.cubesByName = cubesByName; this.blocksByName = blocksByName; this.fields = fields; this.otherCubesByName = otherCubesByName; this.expressionChanges = expressionChanges; this.cube = cube;
    }
  }
}
