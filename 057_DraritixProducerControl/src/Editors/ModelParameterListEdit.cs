/*
 * Hosts one ModelParameterList inside an editor and passes model data to it. The constructor
 * builds the child list and its layout, using numbers and names read by offset from
 * Lookups.ResourceBlob and Lookups.ResourceStrings. SetDataSource then forwards the model cache,
 * model and parameters to that list. Exceptions in either step go to
 * Utility.Current.HandleUnexpectedException instead of reaching the caller.
 */
using System;
using System.Collections . Generic;
using System . ComponentModel ;
using System . Windows . Forms ;
using System.Drawing;
using Draritix.Data;
using Draritix.Producer.Control;
using Draritix.Producer.ExistenceRepository;
using Draritix.Producer.Extract;
using Draritix.Windows.Forms;
namespace Draritix.Producer.Control.Editors
{
public class ModelParameterListEdit : EditorBase
{
private IContainer components;private ModelParameterList
modelParameterList;public ModelParameterListEdit ( ){try{
// This creates modelParameterList, which SetDataSource needs, so it has to run first.
InitializeComponent();}catch(Exception exception){bool
flag=Utility.Current.HandleUnexpectedException(exception,Lookups.ResourceBlob.ReadInt32(23300)!=0,null
,Lookups.ResourceBlob.ReadInt32(23304)!=0,Lookups.StringHolder.Text);}}
public void SetDataSource(ModelCache modelCache,iea_models_v model
,System.Collections.Generic.List<iea_parameters_v>parameters){try{
// All three arguments go to the hosted list unchanged.
modelParameterList.SetDataSource(modelCache,model,parameters);}catch(Exception
exception){bool flag=Utility.Current.HandleUnexpectedException(exception,Lookups.ResourceBlob.ReadInt32(23244)!=0
,null,Lookups.ResourceBlob.ReadInt32(23248)!=0,Lookups.StringHolder.Text);
}}protected override void Dispose(bool disposing){if(disposing){if(components
!=null){components.Dispose();}}base.Dispose(disposing);
}private void InitializeComponent(){modelParameterList=new
ModelParameterList();SuspendLayout();modelParameterList.Dock=(DockStyle)Lookups.ResourceBlob.ReadInt32(23252)
;modelParameterList.Location=new Point(Lookups.ResourceBlob.ReadInt32(23256)
,Lookups.ResourceBlob.ReadInt32(23260));modelParameterList.Name=Lookups.ResourceStrings.ReadInternedString(37912);
modelParameterList.Size=new Size(Lookups.ResourceBlob.ReadInt32(23264)
,Lookups.ResourceBlob.ReadInt32(23268));modelParameterList.TabIndex=Lookups.ResourceBlob.ReadInt32(23272)
;AutoScaleDimensions=new System.Drawing.SizeF(Lookups.ResourceBlob.ReadSingle(23276),Lookups.ResourceBlob.ReadSingle(23280))
;AutoScaleMode=(AutoScaleMode)Lookups.ResourceBlob.ReadInt32(23284);Controls.Add(modelParameterList
);Name=Lookups.ResourceStrings.ReadInternedString(37941);Size=new Size(Lookups.ResourceBlob.ReadInt32(23288)
,Lookups.ResourceBlob.ReadInt32(23292));ResumeLayout(Lookups.ResourceBlob.ReadInt32(23296)
!=0);}}}
