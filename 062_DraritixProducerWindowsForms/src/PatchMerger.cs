/*
 * Builds a patch of what a main entity changed since a base point in time and applies it to a side
 * entity. Call SetBase, SetMain and SetSide before Process. Process compares the base with the
 * main as of now, then hands the result to FinishedComparingMainBase.
 */
using Draritix.Data;
using Draritix.Producer.Windows.Forms.Model;
using System;
using System.Windows;
using Draritix.Producer.Windows.Forms.ViewModel;

namespace Draritix.Producer.Windows.Forms
{
    public partial class PatchMerger
    {
        private IEntity baseEntity;
        private IEntity mainEntity;
        private IEntity sideEntity;
        private DateTime baseDate;

        public PatchMerger()
        {
        }

        public void SetBase(IEntity baseEntity, DateTime baseDate)
        {
          // The passed entity is swapped for the copy fetched by primary key at baseDate, so the
          // comparison starts from that historical state. A null baseEntity throws here.
          var filter = new FilterObject();
          filter.Add(new Filter(baseEntity.Factory.EntityFields.PK, CompareOperator.Equals, baseEntity.PK));
          filter.PointInTime = baseDate;

          this.baseEntity = baseEntity.Factory.FetchSingle(filter);
          this.baseDate = baseDate;
        }

        public void SetMain(IEntity mainEntity)
        {
          this.mainEntity = mainEntity;
        }

        public void SetSide(IEntity sideEntity)
        {
            this.sideEntity = sideEntity;
        }

        public void Process()
        {
             // The main entity is compared at the current time. FinishedComparingMainBase receives
             // the result as a callback.
             new ViewModelLocator().ContentCompare.CalculateContentDifferencesTreeNode(
                baseEntity, baseDate, 
                mainEntity, (DateTime?)DateTime.Now,
                FinishedComparingMainBase
            );
        }

        /// <summary>
        /// The changes of the main version since the base, made into a patch that is loaded onto the side version; the
        /// change list window shows what it changes there, and applies it.
        /// </summary>
        private void FinishedComparingMainBase(TreeNode node)
        {
            var patchLoader = new PatchLoader(sideEntity, PatchSaveFormat.Create(new ViewModelLocator().ContentCompare.ComparedContents, string.Empty));
            patchLoader.Load();
            // ShowDialog is modal, so this call returns only after the change list window closes.
            new PatchChangeListWindow(patchLoader).ShowDialog();
        }
    }
}
