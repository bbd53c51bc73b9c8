#define DEV_BUILD

using System;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Media.Media3D;

using PPL_Lib;
using LoadCalc;
using PPLSagTension;
using static PPL_Lib.ReportItems;



namespace OCalcLE_Configuration
{
    public class OCalcLE_ConfigurationForm : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        public PPLMain cPPLMain;
        public Guid    cGuid;

        private PPLSchema       cConfigSchema;
        private InfoTipControl  cInfoTip;
        private Popup           cInfoTipPopup;
        public PPLElement       cRootElement;
        private int             cIndent;



        protected override string GetPersistString()
        {
            return (cGuid.ToString());
        }



        private bool IsGalrovikDomain
        {
            get
            {
                string lDomain;
                try
                {
                    lDomain = Environment.UserDomainName.ToUpper().Trim();
                }
                catch
                {
                    lDomain = "DomainNA";
                }
                return (lDomain.Contains("GALROVIK"));
            }
        }



        public OCalcLE_ConfigurationForm(PPLMain pPPLMain)
        {
            InitializeComponent();

            if (!IsGalrovikDomain)
            {
                this.pITPRConfigurationToolStripMenuItem.Text = "Simplified Configuration";
                this.pENGSConfigurationToolStripMenuItem.Text = "Generic Configuration";
            }

            pplGridPanel1.cSignalPPLMainWhenEditCompleted = false;

            // 
            // pplTreeBase1
            // 
            this.pplTreeBase1.AllowDrop         = true;
            this.pplTreeBase1.HideSelection     = false;
            this.pplTreeBase1.LabelEdit         = true;

            this.pplTreeBase1.NodeMouseDoubleClick  += new TreeNodeMouseClickEventHandler(this.pplTreeBase1_NodeMouseDoubleClick);
            this.pplTreeBase1.AfterCollapse         += new TreeViewEventHandler(this.pplTreeBase1_AfterCollapse);
            this.pplTreeBase1.AfterLabelEdit        += new NodeLabelEditEventHandler(this.pplTreeBase1_AfterLabelEdit);
            this.pplTreeBase1.ShowContextMenu       += new PPLTreeBase.ShowContextMenuHandler(pplTreeBase1_ShowContextMenu);
            this.pplTreeBase1.DragDrop              += new System.Windows.Forms.DragEventHandler(this.pplTreeBase1_DragDrop);
            this.pplTreeBase1.AfterSelect           += new System.Windows.Forms.TreeViewEventHandler(this.pplTreeBase1_AfterSelect);
            this.pplTreeBase1.MouseMove             += new System.Windows.Forms.MouseEventHandler(this.pplTreeBase1_MouseMove);
            this.pplTreeBase1.DragEnter             += new System.Windows.Forms.DragEventHandler(this.pplTreeBase1_DragEnter);
            this.pplTreeBase1.ItemDrag              += new System.Windows.Forms.ItemDragEventHandler(this.pplTreeBase1_ItemDrag);
            this.pplTreeBase1.DragOver              += new System.Windows.Forms.DragEventHandler(this.catalog_DragOver);
            this.pplTreeBase1.MouseLeave            += new EventHandler(this.pplTreeBase1_MouseLeave);

            cInfoTip      = new InfoTipControl();
            cInfoTipPopup = new Popup(cInfoTip);

            cInfoTipPopup.AutoClose           = false;
            cInfoTipPopup.FocusOnOpen         = false;
            cInfoTipPopup.ShowingAnimation    = PopupAnimations.Blend;
            cInfoTipPopup.HidingAnimation     = PopupAnimations.Blend;

            cPPLMain                    = pPPLMain;
            pplGridPanel1.cPPLMain      = pPPLMain;
            this.pplTreeBase1.ImageList = cPPLMain.IconImageList;
            this.pplTreeBase1.ItemHeight = 15;

            cLoadedPath = String.Empty;
        }



        private TreeNode FindTreeNode(PPLElement pElem, TreeNodeCollection pNodes)
        {
            foreach (TreeNode lTreeNode in pNodes)
            {
                if (((PPLElement)lTreeNode.Tag) == pElem)
                {
                    return (lTreeNode);
                }
                TreeNode lResult = FindTreeNode(pElem, lTreeNode.Nodes);

                if (lResult != null)
                    return (lResult);
            }
            return (null);
        }


        
        public void SaveExpansionState(TreeNode pNode)
        {
            PPLElement lElement = (PPLElement)pNode.Tag;
            if (lElement != null)
                lElement.TreeNodeExpanded = pNode.IsExpanded;

            foreach (TreeNode lChildNode in pNode.Nodes)
            {
                SaveExpansionState(lChildNode);
            }
        }



        public void SaveExpansionState()
        {
            foreach (TreeNode lNode in pplTreeBase1.Nodes)
            {
                SaveExpansionState(lNode);
            }
        }



        public void RestoreExpansionState(TreeNode pNode)
        {
            PPLElement lElement = (PPLElement)pNode.Tag;
            if (lElement != null)
            {
                if (lElement.TreeNodeExpanded)
                    pNode.Expand();
                else
                    pNode.Collapse();
            }
            foreach (TreeNode lChildNode in pNode.Nodes)
            {
                RestoreExpansionState(lChildNode);
            }
        }



        public void RestoreExpansionState()
        {
            foreach (TreeNode lNode in pplTreeBase1.Nodes)
            {
                RestoreExpansionState(lNode);
            }
        }



        public PPLElement GetSelectedElement()
        {
            PPLElement lElement = null;

            if (pplTreeBase1.SelectedNode != null)
            {
                if (pplTreeBase1.SelectedNode.Tag != null)
                {
                    PPLElement lTestElement = (PPLElement)pplTreeBase1.SelectedNode.Tag;
                    if (lTestElement != null)
                    {
                        lElement = lTestElement;
                    }
                }
            }

            return (lElement);
        }



        private void pplTreeBase1_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode lFromNode = (TreeNode)e.Item;

            if (!(lFromNode.Tag is PPLElement))
                return;

            // is the node on the ground?
            if (lFromNode.Tag is PPLGroundLine)
                return;

            if (pplTreeBase1.SelectedNodes.Count != 1)
                return;

            PPLMain.gDraggingElement = null;
 
            PPLMain.gDraggingElement = (PPLElement)lFromNode.Tag;

            if (MasterCatalog(PPLMain.gDraggingElement) && (PPLMain.gDraggingElement is PPLSpan))
            {
                if (PPLMain.gDraggingElement.Parent is PPLCatalogFolder)
                {
                    PPLMain.gDraggingElement = PPLMain.gDraggingElement.CopyElement();
                }
            }

            cPPLMain.DragElementAsDataItem(this, PPLMain.gDraggingElement);

            PPLMain.gDraggingElement = null;
        }



        private void pplTreeBase1_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            e.Effect = cPPLMain.DoDragEnterElementOrFolder(e);
        }



        private bool SubitemOf(TreeNode pNode1, TreeNode pNode2)
        {
            for (TreeNode lTest = pNode1; lTest != null; lTest = lTest.Parent)
            {
                if (lTest == pNode2)
                    return (true);
            }
            return (false);
        }

        

        private bool SiblingOf(TreeNode pNode1, TreeNode pNode2)
        {
            if (pNode1 == null)
                return (false);
            if (pNode2 == null)
                return (false);
            if (pNode1 == pNode2)
                return (false);
            if (pNode1.Parent == null)
                return (false);
            if (pNode2.Parent == null)
                return (false);

            return (pNode1.Parent.Nodes.Contains(pNode2));
        }



        private void catalog_DragOver(object sender, DragEventArgs e)
        {
            if (PPLGridPanel.cUserLevelCurrent <= 10)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // Dropping a file is allways OK
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                string[] files = (string[]) e.Data.GetData(DataFormats.FileDrop);
                if ((files.Length == 1)&&(files[0].Trim().ToUpper().EndsWith(".PPLC")))
                {
                    e.Effect = DragDropEffects.Copy;
                    return;
                }
            }

            if (PPLMain.gDraggingElement == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            Point pt = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));
            if (sender == null)
                return;

            if (!(sender is TreeView))
                return;



            TreeNode overNode = ((TreeView)sender).GetNodeAt(pt);
            if (overNode == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            


            if (overNode.Tag is PPLCatalogFolder)
            {
                if (((PPLCatalogFolder)(overNode.Tag)).LegalChildren_Contains(PPLMain.gDraggingElement.GetType()))
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }

                return;
            }
            else if (overNode.Tag is PPLElement)
            {
                if ((overNode.Tag as PPLElement).GetType() == PPLMain.gDraggingElement.GetType())
                {
                    e.Effect = DragDropEffects.Link;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }

                return;
            }

            e.Effect = DragDropEffects.None;
        }



        private void pplTreeBase1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                Point pt = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));
                TreeNode overNode = ((TreeView)sender).GetNodeAt(pt);

                if (PPLMain.gDraggingElement == null)
                    return;

                if (!(overNode.Tag is PPLElement))
                    return;


                if (overNode.Tag is PPLCatalogFolder)
                {
                    PPLCatalogFolder lOwnerFolder = (PPLCatalogFolder)overNode.Tag;

                    if (lOwnerFolder == PPLMain.gDraggingElement)
                        return;

                    // If we dragged an element into a folder of legal type, offer to add a copy
                    if (lOwnerFolder.LegalChildren_Contains(PPLMain.gDraggingElement.GetType()))
                    {
                        PPLPopupMenu lMenu = new PPLPopupMenu();

                        lMenu.AppendString(100, "&Add Copy to Folder");
                        lMenu.AppendSeparator();
                        lMenu.AppendString(0, "&Cancel");

                        Point lDocPoint = System.Windows.Forms.Cursor.Position;
                        int lPick = lMenu.TrackPopupMenu(lDocPoint, this);
                        
                        if (lPick == 100)
                        {
                            PPLElement lNew = PPLMain.gDraggingElement.CopyElement();
                            lOwnerFolder.Children.Add(lNew);
                            lNew.Parent = lOwnerFolder;

                            cPPLMain.PopulateWindIce(lNew);

                            lNew.BuildTreeView(overNode.Nodes, PPLElement.DISPLAY_NAME_MODE.VERBOSE, cPPLMain);

                            SetCatalogImageIndexes(overNode);

                            RestoreExpansionState(overNode);
                        }
                    }
                }
                else if ((overNode.Tag as PPLElement).GetType() == PPLMain.gDraggingElement.GetType())
                {
                    // If a node of the same type, ask to replace
                    PPLElement lElement = (overNode.Tag as PPLElement);

                    PPLPopupMenu lMenu = new PPLPopupMenu();

                    lMenu.AppendString(100, "&Replace");
                    lMenu.AppendSeparator();
                    lMenu.AppendString(0, "&Cancel");

                    Point lDocPoint = System.Windows.Forms.Cursor.Position;
                    int lPick = lMenu.TrackPopupMenu(lDocPoint, this);
                        
                    if (lPick == 100)
                    {
                        PPLElement lNew = PPLMain.gDraggingElement.CopyElement();
                        FixName(lElement, lNew);
                        cPPLMain.PopulateWindIce(lNew);
                        overNode.Tag = lNew;
                        
                        int lIndex = lElement.Parent.Children.IndexOf(lElement);
                        lElement.Parent.Children[lIndex] = lNew;
                        
                        lNew.Parent  = lElement.Parent;

                        overNode.Text           = lNew.DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE);
                        overNode.ImageIndex     = lNew.ImageIndex(cPPLMain, PPLElement.DISPLAY_NAME_MODE.VERBOSE);
                        overNode.SelectedImageIndex = overNode.ImageIndex;
                        
                    }
                }
            }
            catch (Exception lEx)
            {
                PPLMessageBox.Show(lEx.Message, "Error");
            }
        }



        private void FixName(PPLElement pOriginal, PPLElement pNew)
        {
            // Preserve the a user given name and number for the on basedon element
            string lOldName     = pOriginal.DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE);
            int lPos            = lOldName.IndexOf(" - ");

            if (lPos > 0)
            {
                string lName = pNew.DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE);

                while (lName.Contains(" - "))
                {
                    lName = lName.Replace(" - ", "-"); 
                }

                pNew.cDescriptionOverride = lOldName.Substring(0, lPos) + " - " + lName;
            }
        }



        private void SetCatalogImageIndexes(TreeNode pNode)
        {
            if (pNode.Tag is PPLCatalogFolder)
            {
                (pNode.Tag as PPLCatalogFolder).cImageIndex = 109;
                pNode.ImageIndex         = 109;
                pNode.SelectedImageIndex = 109;
            }

            foreach (TreeNode lNode in pNode.Nodes)
            {
                SetCatalogImageIndexes(lNode);
            }
        }



        private int Depth(TreeNode pTn)
        {
            int lCount = 1;;
            foreach (TreeNode lTn in pTn.Nodes)
            {
                lCount += Depth(lTn);
            }
            return (lCount);
        }



        private void SetFolderImages(TreeNode pNode, int pImageIndex)
        {
            if (pNode.Tag is PPLCatalogFolder)
            {
                pNode.ImageIndex         = pImageIndex;
                pNode.SelectedImageIndex = pImageIndex;
            }

            foreach (TreeNode lNode in pNode.Nodes)
            {
                SetFolderImages(lNode, pImageIndex);
            }
        }



        private bool MasterCatalog(PPLElement pElem)
        {
            if (pElem == null)
                return (false);

            if (PPLGridPanel.cUserLevelCurrent >= 100)
                return (false);

            if (pElem is PPLCatalogFolder)
            {
                return (pElem.ImageIndex(cPPLMain, PPLElement.DISPLAY_NAME_MODE.VERBOSE) == 12);
            }
            else
            {
                return (MasterCatalog(pElem.Parent));
            }
        }



        private bool InMasterCatalog(PPLElement pElem)
        {
            if (pElem == null)
                return (false);

            if (pElem is PPLCatalogFolder)
            {
                return (pElem.ImageIndex(cPPLMain, PPLElement.DISPLAY_NAME_MODE.VERBOSE) == 12);
            }
            else
            {
                return (InMasterCatalog(pElem.Parent));
            }
        }



        private void pplTreeBase1_ShowContextMenu(System.Windows.Forms.MouseEventArgs e)
        {
            TreeNode lOverNode     = pplTreeBase1.GetNodeAt(e.Location);

            DoMenu(lOverNode);
        }

        

        private void DoMenu(TreeNode overNode)
        {
            if (cInfoTip.DisplayedElement != null)
            {
                cInfoTipPopup.Close();
                cInfoTip.DisplayedElement = null;
            }

            if (overNode == null)
                return;

            if (!(overNode.Tag is PPLElement))
                return;

            PPLElement      lElemOver = (PPLElement)overNode.Tag;
            PPLPopupMenu    lMenu     = new PPLPopupMenu();

            if (lElemOver is PPLNotes)
            {
                if (lElemOver.Parent is PPLCatalogFolder)
                {
                    if (lElemOver.Parent.DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE) == "Other")
                    {
                        lMenu.AppendString(3773, "Edit User Defined Record &Template");
                    }
                }
            }

            lMenu.AppendString(72, "Descri&ption of " + lElemOver.DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE));

            if (lElemOver is PPLCatalogFolder)
            {
                if (lElemOver.DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE) == "Other")
                {
                    if (lElemOver.Parent is PPLCatalogFolder)
                    {
                        if (lElemOver.Parent.DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE) == "LoadCase")
                        {
                            lMenu.AppendString(3774, "Add User Defined Record &Template");
                        }
                    }
                }

                lMenu.AppendString(901, "&Add Subfolder");
            }

            if (!(pplTreeBase1.Nodes.Contains(overNode)))
            {
                lMenu.AppendString(900, "&Remove " + lElemOver.DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE));
            }

            if (lElemOver is PPLSpan)
            {
                lMenu.AppendString(77, "&Tension of " + lElemOver.DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE));
            }

            lMenu.AppendSeparator();

            if (!(pplTreeBase1.Nodes.Contains(overNode)))
            {
                if (overNode.Parent.Nodes.Count > 1)
                {
                    PPLPopupMenu lMoves = lMenu.MakeSubmenu();

                    lMoves.AppendString(9991, "&Up");
                    lMoves.AppendString(9992, "&Down");
                    lMoves.AppendString(9993, "&First");
                    lMoves.AppendString(9994, "&Last");

                    lMoves.AppendString(9995, "&Sort");

                    lMenu.AppendPopupMenu(lMoves, "&Move");
                    lMenu.AppendSeparator();
                }

                if (lElemOver.LegalChildren_Count > 0)
                {
                    PPLPopupMenu lMenu2 = lMenu.MakeSubmenu();
                    int lCounter = 0;

                    foreach (Type lType in lElemOver.LegalChildren_Iterator)
                    {
                        if (lType != typeof(PPLCatalogFolder))
                        {
                            lMenu2.AppendString(100 + lCounter, PPLElement.SchemaNameOf(lType));
                            lCounter += 1;
                        }
                    }

                    lMenu.AppendPopupMenu(lMenu2, "&Add");
                    lMenu.AppendSeparator();
                }
            }

            lMenu.AppendString(0, "&Cancel");

            System.Drawing.Point p = System.Windows.Forms.Cursor.Position;
            int pick = lMenu.TrackPopupMenu(p, this);
            lMenu.DestroyMenu();

            if (pick == 3773)
            {
                FormDesignerDialog lFormDlg = new FormDesignerDialog();

                cPPLMain.SetToolFormPosition(lFormDlg);
                lFormDlg.Note = lElemOver as PPLNotes;

                lFormDlg.ShowDialog();

                lFormDlg.Dispose();
            }
            else if (pick == 3774)
            {
                TreeNode lOriginTn = overNode;
                PPLElement lChild   = lElemOver;

                PPLNotes lNote      = new PPLNotes(cPPLMain.cSchema);
                if (lNote.SetDescription(cPPLMain, PPLElement.DISPLAY_NAME_MODE.VERBOSE) != DialogResult.OK)
                {
                    return;
                }
 
                lNote.Parent = lElemOver;
                lChild.AddChild(lNote);

                FormDesignerDialog lFormDlg = new FormDesignerDialog();
                cPPLMain.SetToolFormPosition(lFormDlg);
                lFormDlg.Note = lNote;
                lFormDlg.ShowDialog();

                lFormDlg.Dispose();

                lNote.BuildTreeView(lOriginTn.Nodes, PPLElement.DISPLAY_NAME_MODE.VERBOSE, cPPLMain);

                lOriginTn.Expand();
            }
            else if (pick > 9990 && pick < 9999)
            {
                MoveNode(overNode, pick - 9990);
            }
            else if (pick == 72)
            {
                if (lElemOver.SetDescription(cPPLMain, PPLElement.DISPLAY_NAME_MODE.VERBOSE) != DialogResult.OK)
                    return;

                overNode.Text           = lElemOver.DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE);
                overNode.ImageIndex     = lElemOver.ImageIndex(cPPLMain, PPLElement.DISPLAY_NAME_MODE.VERBOSE);
                overNode.SelectedImageIndex = overNode.ImageIndex;
                pplTreeBase1.SelectedNode = overNode;
            }
            else if (pick >= 100 && pick < 100 + 100)
            {
                int lCounter = 0;
                foreach (Type lType in lElemOver.LegalChildren_Iterator)
                {
                    if (lType != typeof(PPLCatalogFolder))
                    {
                        if (lCounter + 100 == pick)
                        {
                            PPLElement lElem = PPLElement.ClassFactory(PPLElement.SchemaNameOf(lType), cPPLMain.cSchema);
                            lElemOver.Children.Add(lElem);
                            lElem.Parent = lElemOver;

                            DialogResult lResult = lElem.CreateNewElementFromScratchOrSubstitute(cPPLMain, true);

                            if (lResult != System.Windows.Forms.DialogResult.OK)
                            {
                                lElemOver.Children.Remove(lElem);
                                return;
                            }

                            lElem.BuildTreeView(overNode.Nodes, PPLElement.DISPLAY_NAME_MODE.VERBOSE, cPPLMain);
                            overNode.Expand();
                            return;
                        }
                        lCounter += 1;
                    }
                }
            }
            else if (pick == 77)
            {
                using (PPLSagTensionForm lSagTensionForm = new PPLSagTensionForm((PPLSpan)lElemOver, null, cPPLMain, true))
                {
                    cPPLMain.SetToolFormPosition(lSagTensionForm);

                    lSagTensionForm.ShowDialog();
                }
            }
            else if (pick >= 900)
            {
                if (pick == 900)
                {
                    DeleteItem(lElemOver, overNode);
                }
                else if (pick == 901)
                {
                    NewFolder(lElemOver, overNode);
                }
                else if (pick == 911)
                {
                    RenameFolder(lElemOver, overNode);
                }
            }
        }



        private void MoveNode(TreeNode pNode, int pDirection)
        {
            // Only PPLElements can be moved
            if (!(pNode.Tag is PPLElement))
            {
                return;
            }

            PPLElement lElem = pNode.Tag as PPLElement;
            if (lElem.Parent == null)
            {
                return;
            }
            
            if (!lElem.Parent.Children.Contains(lElem))
            {
                return;
            }

            if (lElem.Parent.Children.Count < 2)
            {
                return;
            }

            TreeNode lTnParent = pNode.Parent;

            if (lTnParent == null)
            {
                return;
            }

            if (lTnParent.Tag != lElem.Parent)
            {
                return;
            }


            switch (pDirection)
            {
                case 1:
                    {
                        int lOldIndex = lElem.Parent.Children.IndexOf(lElem);
                        if (lOldIndex <= 0)
                        {
                            return;
                        }
                        lElem.Parent.Children.Remove(lElem);
                        lElem.Parent.Children.Insert(lOldIndex - 1, lElem);

                        int lTvOldIndex = lTnParent.Nodes.IndexOf(pNode);
                        lTnParent.Nodes.Remove(pNode);
                        lTnParent.Nodes.Insert(lTvOldIndex - 1, pNode);
                        break;
                    }
                case 2:
                    {
                        int lOldIndex = lElem.Parent.Children.IndexOf(lElem);
                        if (lOldIndex >= lElem.Parent.Children.Count - 1)
                        {
                            return;
                        }
                        lElem.Parent.Children.Remove(lElem);
                        lElem.Parent.Children.Insert(lOldIndex + 1, lElem);

                        int lTvOldIndex = lTnParent.Nodes.IndexOf(pNode);
                        lTnParent.Nodes.Remove(pNode);
                        lTnParent.Nodes.Insert(lTvOldIndex + 1, pNode);
                        break;
                    }
                case 3:
                    {
                        lElem.Parent.Children.Remove(lElem);
                        lElem.Parent.Children.Insert(0, lElem);

                        lTnParent.Nodes.Remove(pNode);
                        lTnParent.Nodes.Insert(0, pNode);
                        break;
                    }
                case 4:
                    {
                        lElem.Parent.Children.Remove(lElem);
                        lElem.Parent.Children.Add(lElem);

                        lTnParent.Nodes.Remove(pNode);
                        lTnParent.Nodes.Add(pNode);
                        break;
                    }
                case 5:
                    {
                        bool lSortDone = false;

                        while (lSortDone == false)
                        {
                            lSortDone = true;

                            for (int lIndex = 1; lIndex < lElem.Parent.Children.Count; lIndex++)
                            {
                                string lString1 = lElem.Parent.Children[lIndex-1].DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE);
                                string lString2 = lElem.Parent.Children[lIndex].DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE);
                    
                                if (lString1.CompareTo(lString2) > 0)
                                {  
                                    MoveNode(lTnParent.Nodes[lIndex-1], 2);
                                    lSortDone = false;
                                    break;
                                }
                            }
                        }
                        break;
                    }
            }
        }



        private void NewFolder(PPLElement elemOver, TreeNode overNode)
        {
            PPLCatalogFolder lCatFolder = new PPLCatalogFolder(cPPLMain.cSchema);

            if (lCatFolder.CreateNewElementFromScratchOrSubstitute(cPPLMain, true) == DialogResult.OK)
            {
#if (DEV_BUILD)
                if ((elemOver is PPLCatalogFolder)&&((elemOver as PPLCatalogFolder).ImageIndex(cPPLMain, PPLElement.DISPLAY_NAME_MODE.VERBOSE) == 12))
                {
                    lCatFolder.cImageIndex = 12;
                }
#endif
                lCatFolder.HasChanged = true;

                elemOver.Children.Add(lCatFolder);
                lCatFolder.Parent = elemOver;
                lCatFolder.TreeNodeExpanded = true;
                elemOver.TreeNodeExpanded = true;

                lCatFolder.BuildTreeView(overNode.Nodes, PPLElement.DISPLAY_NAME_MODE.VERBOSE, cPPLMain);
                overNode.Expand();

                SetCatalogImageIndexes(overNode);
            }
        }



        private void RenameFolder(PPLElement elemOver, TreeNode overNode)
        {
            if (elemOver == null)
                return;

            if (!(elemOver is PPLCatalogFolder))
                return;

            using (PPLNewCatalogFolderForm dlg = new PPLNewCatalogFolderForm())
            {
                dlg.Text = "Rename Catalog Folder";

                PPLCatalogFolder lFolder = (PPLCatalogFolder)elemOver;
                string lOldName = lFolder.Name;

                dlg.folderNameTextBox.Text = lFolder.Name;

                cPPLMain.SetToolFormPosition(dlg);

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    Name = dlg.folderNameTextBox.Text.Trim();

                    if (Name.Length < 1)
                    {
                        PPLMessageBox.Show("Blank name is not allowed", "Not Allowed");
                        Name = lOldName;
                    }

                    lFolder.Name = Name;

                    lFolder.HasChanged = true;

                    overNode.Text           = elemOver.DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE);
                    overNode.ImageIndex     = elemOver.ImageIndex(cPPLMain, PPLElement.DISPLAY_NAME_MODE.VERBOSE);
                    overNode.SelectedImageIndex = overNode.ImageIndex;
                }
            }
        }



        private void DeleteItem(PPLElement elemOver, TreeNode overNode)
        {
            // If it is a folder, warn them...
            if (((elemOver is PPLCatalogFolder))&&(!(Cell.gCatalogMaintenanceMode)))
            {
                if (PPLWarningPrompt.Show(
                    "Are you sure you wish to remove " + elemOver.GetSchemaKey() + 
                    "\"" + elemOver.DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE) + 
                    "\"?\n\nThis operation is permanent and cannot be undone!",
                    "Remove?", MessageBoxButtons.YesNo, PPLWarningPrompt.MESSAGE_ID.DELETE_ITEM, 
                    DialogResult.Yes) != DialogResult.Yes)
                {
                    return;
                }
            }

            if ((elemOver.Parent is PPLCatalogFolder))
            {
                (elemOver.Parent as PPLCatalogFolder).HasChanged = true;
            }

            elemOver.Parent.Children.Remove(elemOver);
            overNode.Remove();
        }



        private CONFIG_TYPE ConfigType
        {
            get
            {
                string lType = cRootElement.DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE).ToUpper().Trim();

                if (lType.StartsWith("PIT"))
                {
                    return (CONFIG_TYPE.PIT_PR);
                }
                else if (lType.StartsWith("PEN"))
                {
                    return (CONFIG_TYPE.PENGS);
                }
                else
                {
                    return (CONFIG_TYPE.OCALC_LE);
                }
            }
        }



        public PPLSchema BuildObjectSchema()
        {
            PPLSchema lSchema = new PPLSchema();

            // Create a new Shape object type.
            PPLGridModel.Object lObjectType = new PPLGridModel.Object();
            lObjectType.cObjectName     = ConfigKey.SchemaKey;
            lObjectType.cLabelColor     = Color.LightYellow;

            // Define the text attribute.
            PPLGridModel.Attribute lTextAttr = lObjectType.AddAttrDef("Name", "Name", PPLGridModel.Attribute.ATTR_TYPE.STRING, 10);
            PPLGridModel.Attribute lHeight = lObjectType.AddAttrDef("Height", "Height", PPLGridModel.Attribute.ATTR_TYPE.DOUBLE, 10);

            lHeight.cDisplayUnits       = PPLGridModel.Attribute.DISPLAY_UNITS.FT;
            lHeight.cFormat             = "0.00";
            lHeight.DisplayedName       = "Height (ft)";

            PPLGridModel.Attribute lMeasuredFrom = lObjectType.AddAttrDef("Measure From", "Measure From", PPLGridModel.Attribute.ATTR_TYPE.ENUM, 10);

            lMeasuredFrom.AddEnumValue("Tip", "Tip");
            lMeasuredFrom.AddEnumValue("Groundline", "Groundline");
            lMeasuredFrom.cDefaultValue = "Groundline";
            lMeasuredFrom.DisplayedName = "Measure From";

            PPLGridModel.Attribute lSymbolColor = lObjectType.AddAttrDef("Symbol Color", "Symbol Color", PPLGridModel.Attribute.ATTR_TYPE.COLOR, 10);
            lSymbolColor.cDefaultValue          = Color.Red.ToString();
            lSymbolColor.DisplayedName          = "Symbol Color";

            PPLGridModel.Attribute lSymbolText = lObjectType.AddAttrDef("Symbol Text", "Symbol Text", PPLGridModel.Attribute.ATTR_TYPE.STRING, 10);
            lSymbolText.cDefaultValue          = "S";
            lSymbolText.DisplayedName          = "Symbol Text";

            // Add the Text object type to the Shape schema.
            lObjectType.BuildIndex();
            lSchema.Model.cObjects.Add(ConfigKey.SchemaKey, lObjectType);

            return (lSchema);
        }
                


        public string ReadFromWS(PPLElement pElem, string pLabel, string pDefault)
        {
            string lString = pElem.ReadWorkingDataStore(pLabel);
            if (lString == null)
            {
                WriteToWS(pElem, pLabel, pDefault);
                lString = pDefault;
            }
            return (lString);
        }



        public void WriteToWS(PPLElement pElem, string pLabel, string pValue)
        {
            pElem.WriteWorkingDataStore(pLabel, pValue);
        }



        private int CatDepth(PPLElement pElem)
        {
            int lCount = 1;
            while (pElem.Parent != null)
            {
                pElem = pElem.Parent;
                lCount+= 1;
            }
            return (lCount);
        }



        private void pplTreeBase1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            pplGridPanel1.SuspendLayout();
            pplGridPanel1.Clear();
            
            foreach (TreeNode lNode in pplTreeBase1.SelectedNodes)
            {
                if (!pplTreeBase1.Nodes.Contains(lNode))
                {
                    if (lNode.Tag is PPLElement)
                    {
                        PPLElement lElement = lNode.Tag as PPLElement;

                        if (lElement is PPLCatalogFolder)
                        {
                            if (CatDepth(lElement) == 3)
                            {
                                if (lElement.DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE) == "Other")
                                {
                                    if (cConfigSchema == null)
                                    {
                                        cConfigSchema = BuildObjectSchema();
                                    }
                                    ConfigKey     lModele    = new ConfigKey(cConfigSchema);

                                    lModele.Parent          = lElement.Parent;
                                    lModele.cFolder         = lElement as PPLCatalogFolder;
                                    lModele.SetValue("Name", lModele.cFolder.Name);
                                    lModele.SetValue("Height", Convert.ToDouble(ReadFromWS(lModele.cFolder, "Height", "240")));
                                    lModele.SetValue("Measure From", ReadFromWS(lModele.cFolder, "Measure From", "Groundline"));
                                    lModele.SetValue("Symbol Color", ReadFromWS(lModele.cFolder, "Symbol Color", ColorToString(Color.Purple)));
                                    lModele.SetValue("Symbol Text", ReadFromWS(lModele.cFolder, "Symbol Text", "U"));
                                    lModele.AddToDEP(pplGridPanel1, false);
                                }
                            }
                            else if (CatDepth(lElement) == 4)
                            {
                                if (cConfigSchema == null)
                                {
                                    cConfigSchema = BuildObjectSchema();
                                }
                                ConfigKey     lModele    = new ConfigKey(cConfigSchema);

                                lModele.Parent          = lElement.Parent;
                                lModele.cFolder         = lElement as PPLCatalogFolder;
                                lModele.SetValue("Name", lModele.cFolder.Name);
                                lModele.SetValue("Height", Convert.ToDouble(ReadFromWS(lModele.cFolder, "Height", "240")));
                                lModele.SetValue("Measure From", ReadFromWS(lModele.cFolder, "Measure From", "Groundline"));
                                lModele.SetValue("Symbol Color", ReadFromWS(lModele.cFolder, "Symbol Color", ColorToString(Color.Red)));
                                lModele.SetValue("Symbol Text", ReadFromWS(lModele.cFolder, "Symbol Text", "S"));
                                lModele.AddToDEP(pplGridPanel1, false);
                            }
                        }
                        else
                        {
                            pplGridPanel1.cModel = cPPLMain.cSchema.Model;

                            lElement.AddToDEP(pplGridPanel1, false);
                        }
                    }
                }
            }

            pplGridPanel1.LayoutGrids();

            pplGridPanel1.ResumeLayout();

        }



        private string ColorToString(Color pColor)
        {
            return(TypeDescriptor.GetConverter(pColor).ConvertToString(pColor));
        }



        private void pplGridPanel1_EditCompleted(object sender, PPLGridPanel.EditCompleteData pECD)
        {
            foreach (PPLElement lElement in pECD.cElementsEdited)
            {
                PPLElement lElement2 = lElement;
                if (lElement is ConfigKey)
                {
                    ConfigKey lModele     = lElement as ConfigKey;

                    lElement2 = lModele.cFolder;

                    WriteToWS(lModele.cFolder, "Height", lElement.GetValueAndConvertToString("Height"));
                    WriteToWS(lModele.cFolder, "Measure From", lElement.GetValueAndConvertToString("Measure From"));
                    WriteToWS(lModele.cFolder, "Symbol Color", lElement.GetValueAndConvertToString("Symbol Color"));
                    WriteToWS(lModele.cFolder, "Symbol Text", lElement.GetValueAndConvertToString("Symbol Text"));

                    string lName = lElement.GetValueAndConvertToString("Name");
                    if (lModele.cFolder.Name != lName)
                    {
                        lModele.cFolder.Name = lName;
                    }
                }

                TreeNode lFoundNode = FindTreeNode(lElement2, pplTreeBase1.Nodes);

                // the edit might not change the name, so always check the node text as well
                if (lFoundNode != null)
                {
                    lFoundNode.Text = lElement.DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE);

                    lFoundNode.ImageIndex     = lFoundNode.SelectedImageIndex = lElement.ImageIndex(cPPLMain, PPLElement.DISPLAY_NAME_MODE.VERBOSE);
                }
            }
        }



 
        private void pplTreeBase1_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            pplTreeBase1.SelectedNode = null;
        }



        private void pplTreeBase1_MouseMove(object sender, MouseEventArgs e)
        {
            if (sender == null)
                return;

            if (cPPLMain.catalogInfoTipsEnabledToolStripMenuItem.Checked)
            {
                TreeNode lTn = (sender as TreeView).GetNodeAt(e.Location);

                if (lTn != null)
                {
                    Rectangle lRect = lTn.Bounds;
                    lRect.Width     = lRect.Height;
                    lRect.X -= lRect.Width;

                    if (!lRect.Contains(e.Location))
                    {
                        lTn = null;

                        if (cInfoTip.DisplayedElement != null)
                        {
                            cInfoTipPopup.Close();
                            cInfoTip.DisplayedElement = null;
                        }
                    }
                }
                else
                {
                    if (cInfoTip.DisplayedElement != null)
                    {
                        cInfoTipPopup.Close();
                        cInfoTip.DisplayedElement = null;
                    }
                }

                if (lTn != null)
                {
                    if (lTn.Tag == null)
                    {
                        if (cInfoTip.DisplayedElement != null)
                        {
                            cInfoTipPopup.Close();
                            cInfoTip.DisplayedElement = null;
                        }

                        return;
                    }

                    if (!(lTn.Tag is PPLElement))
                        return;

                    PPLElement lElem = (PPLElement)lTn.Tag;

                    if (lElem is PPLCatalogFolder)
                    {
                        if (cInfoTip.DisplayedElement != null)
                        {
                            cInfoTipPopup.Close();
                        }
                    }
                    else
                    {
                        if (lElem != cInfoTip.DisplayedElement)
                        {
                            if (cInfoTip.DisplayedElement != null)
                            {
                                cInfoTipPopup.Close();
                            }

                            cInfoTip.cBuryDepth         = 0;
                            cInfoTip.DisplayedElement   = lElem;
                            cInfoTipPopup.Size          = cInfoTip.CalculateSize();

                            int lLeft = e.X + 8;
                            if (!cPPLMain.CursorOnLeft())
                            {
                                lLeft = e.X - (cInfoTipPopup.Size.Width + 8);
                            }

                            int lTop = e.Y + 10;
                            if (!cPPLMain.CursorOnTop())
                            {
                                lTop = e.Y - (cInfoTipPopup.Size.Height + 10);
                            }

                            cInfoTipPopup.Show(pplTreeBase1, lLeft, lTop);
                        }
                    }

                    return;
                }
            }
        }



        private void pplTreeBase1_MouseLeave(object sender, EventArgs e)
        {
            // synthetic tool tip
            if (cInfoTip.DisplayedElement != null)
            {
                cInfoTipPopup.Close();
                cInfoTip.DisplayedElement = null;
            }
        }



        private void pplTreeBase1_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            if (e.Label == null)
                return;

            if (e.Node.Tag is PPLElement)
            {
                if (e.Node.Tag is PPLCatalogFolder)
                {
                    PPLCatalogFolder lFolder = (PPLCatalogFolder)e.Node.Tag;
                    if (e.Label.Trim() == String.Empty)
                    {
                        PPLMessageBox.Show("Blank name not allowed for folders.", "Blank");

                        e.CancelEdit = true;
                        return;
                    }

                    lFolder.Name        = e.Label.Trim();
                    lFolder.cDescriptionOverride = String.Empty;
                    lFolder.HasChanged  = true;
                    e.Node.Text         = lFolder.DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE);
                }
                else
                {
                    PPLElement lElem            = (PPLElement)e.Node.Tag;
                    lElem.cDescriptionOverride  = e.Label.Trim();

                    if (lElem.IsInCatalog())
                    {
                        for (PPLElement lOwner = lElem; lOwner != null; lOwner = lOwner.Parent)
                        {
                            if (lOwner is PPLCatalogFolder)
                            {
                                (lOwner as PPLCatalogFolder).HasChanged = true;
                                break;
                            }
                        }
                    }

                    e.Node.Text = lElem.DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE);
                }
            }

            e.CancelEdit = true;
        }


 
        private void pplTreeBase1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if ((pplTreeBase1.SelectedNode != null)&&(pplTreeBase1.SelectedNode.Tag is PPLElement))
            {
                pplTreeBase1.SelectedNode.BeginEdit();
                return;
            }
        }



        private PPLCatalogFolder MakeFolder(string pName)
        {
            // Build the catalog folter
            PPLCatalogFolder lFolder = new PPLCatalogFolder(cPPLMain.cSchema);  
            lFolder.Name = pName;
            return(lFolder);
        }
        

       
        private void prepopulatedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string lRootTag = "PIT_PR_CONFIG";
            if (!IsGalrovikDomain)
            {
                lRootTag = "Simple";
            }

            MakeModel(lRootTag, true, true);
        }



        private void foldersOnlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string lRootTag = "PIT_PR_CONFIG";
            if (!IsGalrovikDomain)
            {
                lRootTag = "Simple";
            }

            MakeModel(lRootTag, false, true);
        }



        private void withPlaceholdersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string lRootTag = "PENGS";
            if (!IsGalrovikDomain)
            {
                lRootTag = "LoadCalc";
            }

            MakeModel(lRootTag, true, false);
        }



        private void foldersOnlyToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            string lRootTag = "PENGS";
            if (!IsGalrovikDomain)
            {
                lRootTag = "LoadCalc";
            }

            MakeModel(lRootTag, false, false);
        }



        private void withPlaceholdersToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            string lRootTag = "OCALC_LE";

            MakeModel(lRootTag, true, false);
        }



        private void foldersOnlyToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            string lRootTag = "OCALC_LE";

            MakeModel(lRootTag, false, false);
        }



        private string SHeight(double pHeightInFt)
        {
            return ((int)Math.Round(pHeightInFt * 12.0)).ToString();
        }


        private void MakeModel(string pRootTag, bool pAddPlaceholders, bool pPitPrModel)
        {
            cConfigSchema = null;

            pplTreeBase1.BeginUpdate();

            pplTreeBase1.Nodes.Clear();

            TreeNode lCatalogTreeNode = new TreeNode();

            // Drill down from the root folder                
            List<string> lCommDrops;
            List<string> lWires;
            if (pPitPrModel)
            {
                lWires = new List<string>(new string[] { "Power High", "Power Low", "Comms" });
                lCommDrops = new List<string>(new string[] { "Service Drop", "Comm Drop" });
            }
            else
            {
                lWires = new List<string>(new string[] { "Primary", "Secondary", "Comms" });
                lCommDrops = new List<string>(new string[] { "Service Drop", "Comm Drop" });
            }
            List<string> lSsNames = new List<string>(new string[] { "XS", "S", "M", "L", "XL" });
            List<string> lTxNames = new List<string>(new string[] { "S", "M", "L" });

            cRootElement = MakeFolder(pRootTag);

            // LoadCases
            PPLCatalogFolder lLoadCaseFolder = MakeFolder("LoadCase");
            cRootElement.AddChild(lLoadCaseFolder);
            lLoadCaseFolder.AddChild(new PPLEnvironment(cPPLMain.cSchema));

            //
            // Spans
            //
            PPLCatalogFolder    lSpanFolder = MakeFolder("Spans");

            lLoadCaseFolder.AddChild(lSpanFolder);

            foreach (string lString in lWires)
            {
                PPLCatalogFolder lNewFolder = MakeFolder(lString);

                if (lString.Contains("High"))
                {
                    WriteToWS(lNewFolder, "Height", SHeight(1.0));
                    WriteToWS(lNewFolder, "Measure From", "Tip");
                    WriteToWS(lNewFolder, "Symbol Color", ColorToString(Color.Red));
                    WriteToWS(lNewFolder, "Symbol Text", "P"); 
                }
                else if (lString.Contains("Low"))
                {
                    WriteToWS(lNewFolder, "Height", SHeight(5.0));
                    WriteToWS(lNewFolder, "Measure From", "Tip");
                    WriteToWS(lNewFolder, "Symbol Color", ColorToString(Color.Blue));
                    WriteToWS(lNewFolder, "Symbol Text", "S"); 
                }
                else
                {
                    WriteToWS(lNewFolder, "Height", SHeight(18.0));
                    WriteToWS(lNewFolder, "Measure From", "Groundline");
                    WriteToWS(lNewFolder, "Symbol Color", ColorToString(Color.Green));
                    WriteToWS(lNewFolder, "Symbol Text", "C");
                }

                lSpanFolder.AddChild(lNewFolder);

                if (pAddPlaceholders)
                {
                    foreach (string lSsString in lSsNames)
                    {
                        PPLSpan lNewSpan = new PPLSpan(cPPLMain.cSchema);

                        lNewSpan.cDescriptionOverride = lSsString + " - Placeholder";

                        lNewFolder.AddChild(lNewSpan);
                    }
                }
            }

            //
            // Drops
            //
            PPLCatalogFolder    lDropFolder = MakeFolder("Drops");

            lLoadCaseFolder.AddChild(lDropFolder);

            foreach (string lString in lCommDrops)
            {
                PPLCatalogFolder lNewFolder = MakeFolder(lString);

                if (lString.Contains("Serv"))
                {
                    WriteToWS(lNewFolder, "Height", SHeight(20.0));
                    WriteToWS(lNewFolder, "Measure From", "Groundline");
                    WriteToWS(lNewFolder, "Symbol Color", ColorToString(Color.Yellow));
                    WriteToWS(lNewFolder, "Symbol Text", "S"); 
                }
                else 
                {
                    WriteToWS(lNewFolder, "Height", SHeight(17.0));
                    WriteToWS(lNewFolder, "Measure From", "Groundline");
                    WriteToWS(lNewFolder, "Symbol Color", ColorToString(Color.LightGreen));
                    WriteToWS(lNewFolder, "Symbol Text", "C"); 
                }

                lDropFolder.AddChild(lNewFolder);

                if (pAddPlaceholders)
                {
                    foreach (string lSsString in lSsNames)
                    {
                        PPLSpan lNewSpan = new PPLSpan(cPPLMain.cSchema);

                        lNewSpan.cDescriptionOverride = lSsString + " - Placeholder";

                        lNewFolder.AddChild(lNewSpan);
                    }
                }
            }

            //
            // Equipment
            //
            PPLCatalogFolder    lEquipmentFolder = MakeFolder("Equipment");

            lLoadCaseFolder.AddChild(lEquipmentFolder);

            if (pPitPrModel)
            {
                PPLCatalogFolder    lTransformerFolder = MakeFolder("Transformer");

               WriteToWS(lTransformerFolder, "Height", SHeight(4.0));
               WriteToWS(lTransformerFolder, "Measure From", "Tip");
               WriteToWS(lTransformerFolder, "Symbol Color", ColorToString(Color.LightGray));
               WriteToWS(lTransformerFolder, "Symbol Text", "T"); 

                lEquipmentFolder.AddChild(lTransformerFolder);

                if (pAddPlaceholders)
                {
                    foreach (string lTxString in lTxNames)
                    {
                        PPLTransformer lNewTx = new PPLTransformer(cPPLMain.cSchema);

                        lNewTx.cDescriptionOverride = lTxString + " - Placeholder";

                        lTransformerFolder.AddChild(lNewTx);
                    }
                }
            }

            //
            // Streetliths
            //
            PPLCatalogFolder    lSlFolder = MakeFolder("Streetlight");

            WriteToWS(lSlFolder, "Height", SHeight(24.0));
            WriteToWS(lSlFolder, "Measure From", "Groundline");
            WriteToWS(lSlFolder, "Symbol Color", ColorToString(Color.Orange));
            WriteToWS(lSlFolder, "Symbol Text", "L");

            lEquipmentFolder.AddChild(lSlFolder);

            foreach (string lTxString in lTxNames)
            {
                PPLStreetlight lNewSl = new PPLStreetlight(cPPLMain.cSchema);

                lNewSl.cDescriptionOverride = lTxString + " - Placeholder";

                lSlFolder.AddChild(lNewSl);
            }                

            //
            // Guys
            //
            PPLCatalogFolder    lGuyFolder = MakeFolder("Guys");

            lLoadCaseFolder.AddChild(lGuyFolder);

            // Put a placeholder in the folder
            PPLNotes lGuyPlacehoder = new PPLNotes(cPPLMain.cSchema);
            lGuyPlacehoder.cDescriptionOverride = "Use default guy set";
            lGuyFolder.AddChild(lGuyPlacehoder);

                
            //
            // Poles
            //
            PPLCatalogFolder    lPoleFolder = MakeFolder("Poles");

            cRootElement.AddChild(lPoleFolder);

            // Wood poles
            PPLCatalogFolder    lWoodPoles = MakeFolder("WoodPoles");

            lPoleFolder.AddChild(lWoodPoles);

            // Put a palceholder in the folder
            using (RichTextBox lTempRtb = new RichTextBox())
            {
                lTempRtb.AppendText("//must be \"ANSI\", \"CSA\", or \"NONE\"");

                PPLNotes lPolePlacehoder = new PPLNotes(cPPLMain.cSchema);
                lPolePlacehoder.cDescriptionOverride = "Use standard ANSI pole set";
                lPolePlacehoder.SetValue("Contents", lTempRtb.Rtf);
                lWoodPoles.AddChild(lPolePlacehoder);
            }

            // Manufactured Poles
            PPLCatalogFolder    lManufacturedPoles = MakeFolder("ManufacturedPoles");

            lPoleFolder.AddChild(lManufacturedPoles);

            // Put a placeholder in the folder
            lGuyPlacehoder = new PPLNotes(cPPLMain.cSchema);
            lGuyPlacehoder.cDescriptionOverride = "Place manufactured poles here";
            lManufacturedPoles.AddChild(lGuyPlacehoder);

                      
            cRootElement.BuildTreeView(lCatalogTreeNode.Nodes, PPLElement.DISPLAY_NAME_MODE.VERBOSE, cPPLMain);

            foreach (TreeNode lNode in lCatalogTreeNode.Nodes)
            {
                SetCatalogImageIndexes(lNode);
                pplTreeBase1.Nodes.Add(lNode);
            }

            pplTreeBase1.EndUpdate();

            pplTreeBase1.ExpandAll();

            pplTreeBase1.Invalidate();
        }



        private string cLoadedPath
        {
            get
            {
                return (loadedPath.Text);
            }
            set
            {
                loadedPath.Text = value;
            }
        }



        private void loadConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            errorList.Items.Clear();

            try
            {
                using (OpenFileDialog lBrowse = new OpenFileDialog())
                {
                    lBrowse.Filter = "Configuration (.lccfg)|*.lccfg";
                    lBrowse.Title  = "Load Configuration";
                    lBrowse.InitialDirectory = PPLMain.PPLRegistry.GetValueString("LoadCalcConfigPath", "Last", Path.GetTempPath());

                    if (lBrowse.ShowDialog() == DialogResult.OK)
                    {
                        PPLMain.PPLRegistry.SetValue("LoadCalcConfigPath", "Last", Path.GetDirectoryName(lBrowse.FileName));

                        LoadCalc.Schema lSchema = new LoadCalc.Schema();

                        using (XmlReader lXmlReader = XmlReader.Create(lBrowse.FileName))
                        {
                            SerializationReaderXml lReader = new SerializationReaderXml(lXmlReader);
                            lSchema.Restore(lReader);
                            StringToCatalog(lSchema.cReferenceCatalog);
                            cLoadedPath = lBrowse.FileName;
                        }

                        foreach (TreeNode lNode in pplTreeBase1.Nodes)
                        {
                            RestoreExpansionState(lNode);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                PPLMessageBox.Show(ex.Message, "Error");
            }
        }



        private void saveConfigurationAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (TreeNode lNode in pplTreeBase1.Nodes)
            {
                SaveExpansionState(lNode);
            }

            errorList.Items.Clear();

            try
            {
                OCalcLE_SchemaBuilder lBuilder = new OCalcLE_SchemaBuilder(cPPLMain, cRootElement as PPLCatalogFolder);

                if (lBuilder.BuildSchema())
                {
                    LoadCalc.Schema lSchema = lBuilder.cSchema;

                    lSchema.cReferenceCatalog = CatalogToString();

                    using (SaveFileDialog lSave = new SaveFileDialog())
                    {

                        lSave.Filter = "Configuration (.lccfg)|*.lccfg";
                        lSave.Title = "Save Configuration";
                        lSave.InitialDirectory = PPLMain.PPLRegistry.GetValueString("LoadCalcConfigPath", "Last", Path.GetTempPath());

                        if (lSave.ShowDialog() == DialogResult.OK)
                        {
                            PPLMain.PPLRegistry.SetValue("LoadCalcConfigPath", "Last", Path.GetDirectoryName(lSave.FileName));

                            PPLMain.FileDelete(lSave.FileName);

                            using (XmlTextWriter lXmlTextWriter = new XmlTextWriter(lSave.FileName, Encoding.UTF8))
                            {
                                lXmlTextWriter.Formatting = Formatting.Indented;
                                lXmlTextWriter.Indentation = 4;

                                SerializationWriterXml lWriter = new SerializationWriterXml(lXmlTextWriter);

                                lSchema.Save(lWriter);

                                lXmlTextWriter.Flush();
                            }

                            cLoadedPath = lSave.FileName;

                            PPLMessageBox.Show("Saved to " + lSave.FileName);
                        }
                    }
                }
                else
                {
                    PPLMessageBox.Show("Schema not constructed.  Errors encountered " + lBuilder.cErrors.Count);

                    // these are all the compile errors encountered
                    foreach (string lString in lBuilder.cErrors)
                    {
                        errorList.Items.Add(lString);
                    }
                }
            }
            catch (Exception ex)
            {
                PPLMessageBox.Show(ex.Message, "Error");
            }
        }



        public string CatalogToString()
        {
            PPLSerializer lPsXml = new PPLSerializer("OCalcLE_Config");

            cRootElement.Serialize(lPsXml);

            using (MemoryStream lMemStream = new MemoryStream())
            {
                using (GZipStream lGzipStream = new GZipStream(lMemStream, CompressionLevel.Optimal))
                {
                    using (XmlTextWriter lXmlTextWriter = new XmlTextWriter(lGzipStream, Encoding.UTF8))
                    {
                        lXmlTextWriter.Formatting = Formatting.Indented;

                        lXmlTextWriter.WriteStartDocument();

                            lXmlTextWriter.WriteStartElement("PPL");

                            lPsXml.SaveToXMLstream(lXmlTextWriter);

                            lXmlTextWriter.WriteEndElement();
                    
                        lXmlTextWriter.WriteEndDocument();
                    }
                }

                lMemStream.Flush();

                return (Convert.ToBase64String(lMemStream.ToArray()));
            }
        }



        public void StringToCatalog(string pString)
        {
            cRootElement = null;

            pplTreeBase1.Nodes.Clear();

            using (MemoryStream lMemStream = new MemoryStream(Convert.FromBase64String(pString)))
            {
                using (GZipStream lGzipStream = new GZipStream(lMemStream, CompressionMode.Decompress))
                {
                    PPLSerializer lPs = new PPLSerializer("");

                    try
                    {
                        using (XmlTextReader lXmlReader = new XmlTextReader(lGzipStream))
                        {
                            lXmlReader.XmlResolver = null;

                            while (lXmlReader.NodeType != XmlNodeType.Element)
                            {
                                if (lXmlReader.Read() == false)
                                    throw (new Exception("Unexpected end of XML"));
                            }
                            if (lXmlReader.Name != "PPL")
                                throw (new Exception("Expected \"PPL\" found \"" + lXmlReader.Name + "\""));

                            lXmlReader.Read();

                            while (lXmlReader.NodeType != XmlNodeType.Element)
                            {
                                if (lXmlReader.Read() == false)
                                    throw (new Exception("Unexpected end of XML"));
                            }
                            if (lXmlReader.Name != "OCalcLE_Config")
                                throw (new Exception("Expected \"OCalcLE_Config\" found \"" + lXmlReader.Name + "\""));

                            lPs.LoadFromXMLstream(lXmlReader);

                            lXmlReader.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        PPLMessageBox.Show(ex.Message, "Error loading catalog");
                    }

                    try
                    {
                        cRootElement = new PPLCatalogFolder(cPPLMain.cSchema);
 
                        cRootElement.Serialize(lPs);

                        lPs.Clear();
                    }
                    catch (Exception ex)
                    {
                        PPLMessageBox.Show(ex.Message, "Error restoring catalog");
                    }
                }
            }

            TreeNode lCatalogTreeNode = new TreeNode();
            cRootElement.BuildTreeView(lCatalogTreeNode.Nodes, PPLElement.DISPLAY_NAME_MODE.VERBOSE, cPPLMain);

            foreach (TreeNode lNode in lCatalogTreeNode.Nodes)
            {
                SetCatalogImageIndexes(lNode);
                pplTreeBase1.Nodes.Add(lNode);
            }

            pplTreeBase1.EndUpdate();

            pplTreeBase1.ExpandAll();

            pplTreeBase1.Invalidate();
        }



        private void compileConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                errorList.Items.Clear();

                OCalcLE_SchemaBuilder lBuilder = new OCalcLE_SchemaBuilder(cPPLMain, cRootElement as PPLCatalogFolder);

                if (lBuilder.BuildSchema())
                {
                    errorList.Items.Add("Schema built with no errors : " + DateTime.Now.ToString());
                }
                else
                {
                    // these are the compile errors encountered
                    foreach (string lString in lBuilder.cErrors)
                    {
                        errorList.Items.Add(lString);
                    }
                }
            }
            catch (Exception ex)
            {
                errorList.Items.Add("*** Error *** : " + ex.Message);

            }
        }



        private void performAnalysisToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DoPerformAnalysis(false);
        }



        private void performAnalysisQuickToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DoPerformAnalysis(true);
        }



        private void DoPerformAnalysis(bool pQuick)
        {
            errorList.Items.Clear();

            try
            {
                OCalcLE_SchemaBuilder lBuilder = new OCalcLE_SchemaBuilder(cPPLMain, cRootElement as PPLCatalogFolder);

                if (lBuilder.BuildSchema())
                {
                    LoadCalc.Schema lSchema = lBuilder.cSchema;

                    lSchema.cReferenceCatalog = this.CatalogToString();

                    string lTempFilePath = Path.GetTempFileName() + ".lccfg";

                    using (XmlTextWriter lXmlTextWriter = new XmlTextWriter(lTempFilePath, Encoding.UTF8))
                    {
                        lXmlTextWriter.Formatting = Formatting.Indented;
                        lXmlTextWriter.Indentation = 4;

                        SerializationWriterXml lWriter = new SerializationWriterXml(lXmlTextWriter);

                        lSchema.Save(lWriter);

                        lXmlTextWriter.Flush();
                    }

                    using (OCalcLE_Test.OCalcLE_Form lLC = new OCalcLE_Test.OCalcLE_Form(false))
                    {
                        cPPLMain.SetToolFormPosition(lLC);
                        lLC.InitialSchemaPath = lTempFilePath;
                        lLC.QuickStart = pQuick;
                        lLC.ShowDialog();
                    }
                }
                else
                {
                    PPLMessageBox.Show("Schema not constructed.  Errors encountered " + lBuilder.cErrors.Count);

                    foreach (string lString in lBuilder.cErrors)
                    {
                        errorList.Items.Add(lString);
                    }
                }
            }
            catch (Exception ex)
            {
                PPLMessageBox.Show(ex.Message, "Error");
            }
        }



        private void simpleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dumpConfiguration(false);
        }



        private void completeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dumpConfiguration(true);
        }



        private void dumpConfiguration(bool pComplete)
        {
            try
            {
                errorList.Items.Clear();

                OCalcLE_SchemaBuilder lBuilder = new OCalcLE_SchemaBuilder(cPPLMain, cRootElement as PPLCatalogFolder);

                if (lBuilder.BuildSchema())
                {
                    errorList.Items.Add("Schema built with no errors : " + DateTime.Now.ToString());

                    DocumentationWriter lWriter = new DocumentationWriter();
                    lBuilder.cSchema.Save(lWriter);

                    string                            lFilePath = Path.GetTempFileName() + ".txt";
                    System.Text.StringBuilder lSb     = new StringBuilder();

                    lSb.AppendLine(lWriter.GetString());

                    if (pComplete)
                    {
                        lSb.AppendLine();
                        lSb.AppendLine();
                        lSb.AppendLine("****** BACKING CATALOG *******");
                        lSb.AppendLine();

                        cIndent = 0;
                        DumpElement(cRootElement, lSb);
                    }

                    File.WriteAllText(lFilePath, lSb.ToString());

                    System.Diagnostics.Process.Start(lFilePath);
                }
                else
                {
                    // these are the compile errors encountered
                    foreach (string lString in lBuilder.cErrors)
                    {
                        errorList.Items.Add(lString);
                    }
                }
            }
            catch (Exception ex)
            {
                errorList.Items.Add("*** Error *** : " + ex.Message);
            }
        }


        public class DocumentationWriter : SerializationWriter
        {
            const int cTabSize = 6;


            private string Repeat(char pChar, int pCount)
            {
                System.Text.StringBuilder lSb = new StringBuilder();
                for (int lCounter = 0; lCounter < pCount; lCounter++)
                {
                    lSb.Append(pChar);
                }

                return (lSb.ToString());
            }

            
            System.Text.StringBuilder cStringBuilder = new StringBuilder();
            int cIndent = 2;

            public override void StartBlock(string pKey)
            {
                cStringBuilder.Append(Repeat(' ', cIndent));
                cStringBuilder.AppendLine(Repeat('-', 80 - cIndent));

                cStringBuilder.Append(Repeat(' ', cIndent));
                cStringBuilder.Append("|  ");
                cStringBuilder.AppendLine(pKey);

                cStringBuilder.Append(Repeat(' ', cIndent));
                cStringBuilder.AppendLine(Repeat('-', 80 - cIndent));

                cIndent += cTabSize;
            }

            public override void SetAttr(string pAttrName, string pValue)
            {
                cStringBuilder.Append(Repeat(' ', cIndent));
                cStringBuilder.Append(pAttrName);
                cStringBuilder.Append(" : ");
                cStringBuilder.AppendLine(pValue);
            }

            public override void EndBlock()
            {
                cIndent -= cTabSize;
            }

            public string GetString()
            {
                return (cStringBuilder.ToString());
            }
        }

    
        public void DumpElement(PPLElement pElement, StringBuilder pSb)
        {
            foreach (int i in Enumerable.Range(0, cIndent))
            {
                pSb.Append(" ");
            }
            foreach (int i in Enumerable.Range(0, 48))
            {
                pSb.Append("-");
            }
            pSb.AppendLine();

            foreach (int i in Enumerable.Range(0, cIndent))
            {
                pSb.Append(" ");
            }
            pSb.Append("| ");
            pSb.Append(pElement.DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE));
            pSb.AppendLine();

            foreach (int i in Enumerable.Range(0, cIndent))
            {
                pSb.Append(" ");
            }
            foreach (int i in Enumerable.Range(0, 48))
            {
                pSb.Append("-");
            }
            pSb.AppendLine();

            foreach (PPLGridModel.Attribute lAttr in pElement.Object.cAttributes)
            {
                if (lAttr.cAttrName != "WorkingDataStore")
                {
                    foreach (int i in Enumerable.Range(0, cIndent))
                    {
                        pSb.Append(" ");
                    }
                    pSb.Append("| ");

                    foreach (int i in Enumerable.Range(0, 8))
                    {
                        pSb.Append(" ");
                    }
                    pSb.Append(lAttr.DisplayedName);
                    pSb.Append(" : ");
                    pSb.AppendLine(pElement.GetValueAndConvertToString(lAttr.cAttrName));
                }
            }

            foreach (int i in Enumerable.Range(0, cIndent))
            {
                pSb.Append(" ");
            }
            foreach (int i in Enumerable.Range(0, 48))
            {
                pSb.Append("-");
            }
            pSb.AppendLine();


            cIndent += 4;
            foreach (PPLElement lChild in pElement.Children)
            {
                DumpElement(lChild, pSb);
            }

            cIndent -= 4;
        }



        private void saveIncompleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (TreeNode lNode in pplTreeBase1.Nodes)
            {
                SaveExpansionState(lNode);
            }

            errorList.Items.Clear();

            try
            {
                using (SaveFileDialog lSave = new SaveFileDialog())
                {
                    lSave.Filter = "Incomplete Config (.inccfg)|*.inccfg";
                    lSave.Title = "Save Incomplete Configuration";
                    lSave.InitialDirectory = PPLMain.PPLRegistry.GetValueString("LoadCalcIncompleteConfigPath", "Last", Path.GetTempPath());

                    if (lSave.ShowDialog() == DialogResult.OK)
                    {
                        PPLMain.PPLRegistry.SetValue("LoadCalcIncompleteConfigPath", "Last", Path.GetDirectoryName(lSave.FileName));

                        PPLMain.FileDelete(lSave.FileName);
                        File.WriteAllText(lSave.FileName, CatalogToString());
                    }
                }
            }
            catch (Exception ex)
            {
                PPLMessageBox.Show(ex.Message, "Error");
            }
        }



        private void loadIncompleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            errorList.Items.Clear();

            try
            {
                using (OpenFileDialog lBrowse = new OpenFileDialog())
                {
                    lBrowse.Filter = "Incomplete Config (.inccfg)|*.inccfg";
                    lBrowse.Title = "Load Incomplete Configuration";
                    lBrowse.InitialDirectory = PPLMain.PPLRegistry.GetValueString("LoadCalcIncompleteConfigPath", "Last", Path.GetTempPath());

                    if (lBrowse.ShowDialog() == DialogResult.OK)
                    {
                        PPLMain.PPLRegistry.SetValue("LoadCalcIncompleteConfigPath", "Last", Path.GetDirectoryName(lBrowse.FileName));

                        LoadCalc.Schema lSchema = new LoadCalc.Schema();

                        using (XmlReader lXmlReader = XmlReader.Create(lBrowse.FileName))
                        {
                            SerializationReaderXml lReader = new SerializationReaderXml(lXmlReader);
                            StringToCatalog(File.ReadAllText(lBrowse.FileName));
                        }

                        foreach (TreeNode lNode in pplTreeBase1.Nodes)
                        {
                            RestoreExpansionState(lNode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PPLMessageBox.Show(ex.Message, "Error");
            }
        }

        
        
        private void importConfigutationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PPLElement lSaveRoot = cRootElement;

            loadConfigurationToolStripMenuItem_Click(sender, e);

            if (lSaveRoot == null)
                return;

            // nothing was loaded
            if (cRootElement == lSaveRoot)
                return;

            PPLElement lLoaded = cRootElement;
            cRootElement = lSaveRoot;

            foreach (PPLElement lElem in lLoaded.Children.ToArray())
            {
                if (lElem is PPLCatalogFolder)
                {
                    if (lElem.DisplayedName(PPLElement.DISPLAY_NAME_MODE.VERBOSE) == "LoadCase")
                    {
                        cRootElement.AddChild(lElem);
                    }
                }
            }

            pplTreeBase1.Nodes.Clear();

            TreeNode lCatalogTreeNode = new TreeNode();

            cRootElement.BuildTreeView(lCatalogTreeNode.Nodes, PPLElement.DISPLAY_NAME_MODE.VERBOSE, cPPLMain);

            foreach (TreeNode lNode in lCatalogTreeNode.Nodes)
            {
                SetCatalogImageIndexes(lNode);
                pplTreeBase1.Nodes.Add(lNode);
            }

            pplTreeBase1.EndUpdate();

            pplTreeBase1.ExpandAll();

            pplTreeBase1.Invalidate();
        }



        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            cConfigSchema = null;
            pplGridPanel1.Clear();
            pplTreeBase1.Nodes.Clear();
            errorList.Items.Clear();
        }



        public class ConfigKey : PPLElement
        {
            public static string SchemaKey = "ConfigKey";

            public PPLCatalogFolder cFolder;

            public ConfigKey(PPLSchema pSchema) : base(pSchema)
            {
            }

            public override string GetSchemaKey()
            {
                return (SchemaKey);
            }

            public override bool FillElementInfo(ElementInfo pElementInfo, PoleLoadInfo pPoleLoadInfo)
            {
                if ((pElementInfo == null) || (pPoleLoadInfo == null))
                {
                    return (false);
                }

                pElementInfo.Description = DescriptionString;
                pElementInfo.Type        = GetSchemaKey();

                return (false);
            }

            public override AttributeDisplayModification ModifyAttributeDisplay(PPLGridModel.Attribute pAttribute)
            {
                if ((Parent != null) && (DisplayedName(DISPLAY_NAME_MODE.VERBOSE) == "Other") && (Parent.DisplayedName(DISPLAY_NAME_MODE.VERBOSE) == "LoadCase"))
                {
                    if (pAttribute.cAttrName == "Height")
                    {
                        return (AttrModNA(null));
                    }
                    if (pAttribute.cAttrName == "Measure From")
                    {
                        return (AttrModNA(null));
                    }
                }

                return (null);
            }

            public override string SynthDisplayedName(DISPLAY_NAME_MODE pMode)
            {
                return (GetValueString("Name"));
            }

            public override int ImageIndex(PPLMain pPPLMain, DISPLAY_NAME_MODE pMode)
            {
                return (109);
            }

            public override void AddMesh3D(Model3DGroup pGroup, double pPoleTiltDirection, double pPoleTiltAmountInRadians, double pPoleOffsetDirection, double pPoleOffset, double pPoleSettingDepth)
            {
            }

            public override void AddLabels3D(Model3DGroup pGroup, double pPoleTiltDirection, double pPoleTiltAmountInRadians, double pPoleOffsetDirection, double pPoleOffset, double pPoleSettingDepth)
            {
            }
        }



        private enum CONFIG_TYPE
        {
            PIT_PR      = 0,
            PENGS       = 1,
            OCALC_LE    = 2,
        }



        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OCalcLE_ConfigurationForm));
            this.toolStripTest = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButtonConfiguration = new System.Windows.Forms.ToolStripDropDownButton();
            this.newConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pITPRConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.prepopulatedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.foldersOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pENGSConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.withPlaceholdersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.foldersOnlyToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.oCalcLEConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.withPlaceholdersToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.foldersOnlyToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.loadConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveConfigurationAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.saveIncompleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadIncompleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.compileConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dumpConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.simpleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.completeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.performAnalysisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.performAnalysisQuickToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.importConfigutationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadedPath = new System.Windows.Forms.ToolStripLabel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pplTreeBase1 = new PPL_Lib.PPLTreeBase();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.pplGridPanel1 = new PPL_Lib.PPLGridPanel();
            this.errorList = new System.Windows.Forms.ListBox();
            this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTest.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripTest
            // 
            this.toolStripTest.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonConfiguration,
            this.toolStripDropDownButton1,
            this.loadedPath});
            this.toolStripTest.Location = new System.Drawing.Point(0, 0);
            this.toolStripTest.Name = "toolStripTest";
            this.toolStripTest.Size = new System.Drawing.Size(715, 25);
            this.toolStripTest.TabIndex = 0;
            this.toolStripTest.Text = "Test";
            // 
            // toolStripDropDownButtonConfiguration
            // 
            this.toolStripDropDownButtonConfiguration.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButtonConfiguration.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newConfigurationToolStripMenuItem,
            this.loadConfigurationToolStripMenuItem,
            this.saveConfigurationAsToolStripMenuItem,
            this.clearToolStripMenuItem,
            this.toolStripMenuItem2,
            this.saveIncompleteToolStripMenuItem,
            this.loadIncompleteToolStripMenuItem});
            this.toolStripDropDownButtonConfiguration.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButtonConfiguration.Image")));
            this.toolStripDropDownButtonConfiguration.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonConfiguration.Name = "toolStripDropDownButtonConfiguration";
            this.toolStripDropDownButtonConfiguration.Size = new System.Drawing.Size(94, 22);
            this.toolStripDropDownButtonConfiguration.Text = "Con&figuration";
            // 
            // newConfigurationToolStripMenuItem
            // 
            this.newConfigurationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pITPRConfigurationToolStripMenuItem,
            this.pENGSConfigurationToolStripMenuItem,
            this.oCalcLEConfigurationToolStripMenuItem});
            this.newConfigurationToolStripMenuItem.Name = "newConfigurationToolStripMenuItem";
            this.newConfigurationToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.newConfigurationToolStripMenuItem.Text = "&New Configuration";
            // 
            // pITPRConfigurationToolStripMenuItem
            // 
            this.pITPRConfigurationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.prepopulatedToolStripMenuItem,
            this.foldersOnlyToolStripMenuItem});
            this.pITPRConfigurationToolStripMenuItem.Name = "pITPRConfigurationToolStripMenuItem";
            this.pITPRConfigurationToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.pITPRConfigurationToolStripMenuItem.Text = "PIT PR Configuration";
            // 
            // prepopulatedToolStripMenuItem
            // 
            this.prepopulatedToolStripMenuItem.Name = "prepopulatedToolStripMenuItem";
            this.prepopulatedToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.prepopulatedToolStripMenuItem.Text = "With Placeholders";
            this.prepopulatedToolStripMenuItem.Click += new System.EventHandler(this.prepopulatedToolStripMenuItem_Click);
            // 
            // foldersOnlyToolStripMenuItem
            // 
            this.foldersOnlyToolStripMenuItem.Name = "foldersOnlyToolStripMenuItem";
            this.foldersOnlyToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.foldersOnlyToolStripMenuItem.Text = "Folders Only";
            this.foldersOnlyToolStripMenuItem.Click += new System.EventHandler(this.foldersOnlyToolStripMenuItem_Click);
            // 
            // pENGSConfigurationToolStripMenuItem
            // 
            this.pENGSConfigurationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.withPlaceholdersToolStripMenuItem,
            this.foldersOnlyToolStripMenuItem1});
            this.pENGSConfigurationToolStripMenuItem.Name = "pENGSConfigurationToolStripMenuItem";
            this.pENGSConfigurationToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.pENGSConfigurationToolStripMenuItem.Text = "PENGS Configuration";
            // 
            // withPlaceholdersToolStripMenuItem
            // 
            this.withPlaceholdersToolStripMenuItem.Name = "withPlaceholdersToolStripMenuItem";
            this.withPlaceholdersToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.withPlaceholdersToolStripMenuItem.Text = "With Placeholders";
            this.withPlaceholdersToolStripMenuItem.Click += new System.EventHandler(this.withPlaceholdersToolStripMenuItem_Click);
            // 
            // foldersOnlyToolStripMenuItem1
            // 
            this.foldersOnlyToolStripMenuItem1.Name = "foldersOnlyToolStripMenuItem1";
            this.foldersOnlyToolStripMenuItem1.Size = new System.Drawing.Size(169, 22);
            this.foldersOnlyToolStripMenuItem1.Text = "Folders Only";
            this.foldersOnlyToolStripMenuItem1.Click += new System.EventHandler(this.foldersOnlyToolStripMenuItem1_Click);
            // 
            // oCalcLEConfigurationToolStripMenuItem
            // 
            this.oCalcLEConfigurationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.withPlaceholdersToolStripMenuItem1,
            this.foldersOnlyToolStripMenuItem2});
            this.oCalcLEConfigurationToolStripMenuItem.Name = "oCalcLEConfigurationToolStripMenuItem";
            this.oCalcLEConfigurationToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.oCalcLEConfigurationToolStripMenuItem.Text = "O-Calc LE Configuration";
            // 
            // withPlaceholdersToolStripMenuItem1
            // 
            this.withPlaceholdersToolStripMenuItem1.Name = "withPlaceholdersToolStripMenuItem1";
            this.withPlaceholdersToolStripMenuItem1.Size = new System.Drawing.Size(169, 22);
            this.withPlaceholdersToolStripMenuItem1.Text = "With Placeholders";
            this.withPlaceholdersToolStripMenuItem1.Click += new System.EventHandler(this.withPlaceholdersToolStripMenuItem1_Click);
            // 
            // foldersOnlyToolStripMenuItem2
            // 
            this.foldersOnlyToolStripMenuItem2.Name = "foldersOnlyToolStripMenuItem2";
            this.foldersOnlyToolStripMenuItem2.Size = new System.Drawing.Size(169, 22);
            this.foldersOnlyToolStripMenuItem2.Text = "Folders Only";
            this.foldersOnlyToolStripMenuItem2.Click += new System.EventHandler(this.foldersOnlyToolStripMenuItem2_Click);
            // 
            // loadConfigurationToolStripMenuItem
            // 
            this.loadConfigurationToolStripMenuItem.Name = "loadConfigurationToolStripMenuItem";
            this.loadConfigurationToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.loadConfigurationToolStripMenuItem.Text = "&Load Configuration";
            this.loadConfigurationToolStripMenuItem.Click += new System.EventHandler(this.loadConfigurationToolStripMenuItem_Click);
            // 
            // saveConfigurationAsToolStripMenuItem
            // 
            this.saveConfigurationAsToolStripMenuItem.Name = "saveConfigurationAsToolStripMenuItem";
            this.saveConfigurationAsToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.saveConfigurationAsToolStripMenuItem.Text = "Save Configuration &As";
            this.saveConfigurationAsToolStripMenuItem.Click += new System.EventHandler(this.saveConfigurationAsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(199, 6);
            // 
            // saveIncompleteToolStripMenuItem
            // 
            this.saveIncompleteToolStripMenuItem.Name = "saveIncompleteToolStripMenuItem";
            this.saveIncompleteToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.saveIncompleteToolStripMenuItem.Text = "Save Incomplete Config";
            this.saveIncompleteToolStripMenuItem.Click += new System.EventHandler(this.saveIncompleteToolStripMenuItem_Click);
            // 
            // loadIncompleteToolStripMenuItem
            // 
            this.loadIncompleteToolStripMenuItem.Name = "loadIncompleteToolStripMenuItem";
            this.loadIncompleteToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.loadIncompleteToolStripMenuItem.Text = "Load Incomplete Config";
            this.loadIncompleteToolStripMenuItem.Click += new System.EventHandler(this.loadIncompleteToolStripMenuItem_Click);
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.compileConfigurationToolStripMenuItem,
            this.dumpConfigurationToolStripMenuItem,
            this.toolStripMenuItem1,
            this.performAnalysisToolStripMenuItem,
            this.performAnalysisQuickToolStripMenuItem,
            this.toolStripMenuItem3,
            this.importConfigutationToolStripMenuItem});
            this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(48, 22);
            this.toolStripDropDownButton1.Text = "Tools";
            // 
            // compileConfigurationToolStripMenuItem
            // 
            this.compileConfigurationToolStripMenuItem.Name = "compileConfigurationToolStripMenuItem";
            this.compileConfigurationToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.compileConfigurationToolStripMenuItem.Text = "Compile Configuration";
            this.compileConfigurationToolStripMenuItem.Click += new System.EventHandler(this.compileConfigurationToolStripMenuItem_Click);
            // 
            // dumpConfigurationToolStripMenuItem
            // 
            this.dumpConfigurationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.simpleToolStripMenuItem,
            this.completeToolStripMenuItem});
            this.dumpConfigurationToolStripMenuItem.Name = "dumpConfigurationToolStripMenuItem";
            this.dumpConfigurationToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.dumpConfigurationToolStripMenuItem.Text = "Dump Configuration";
            // 
            // simpleToolStripMenuItem
            // 
            this.simpleToolStripMenuItem.Name = "simpleToolStripMenuItem";
            this.simpleToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.simpleToolStripMenuItem.Text = "Simple";
            this.simpleToolStripMenuItem.Click += new System.EventHandler(this.simpleToolStripMenuItem_Click);
            // 
            // completeToolStripMenuItem
            // 
            this.completeToolStripMenuItem.Name = "completeToolStripMenuItem";
            this.completeToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.completeToolStripMenuItem.Text = "Complete";
            this.completeToolStripMenuItem.Click += new System.EventHandler(this.completeToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(202, 6);
            // 
            // performAnalysisToolStripMenuItem
            // 
            this.performAnalysisToolStripMenuItem.Name = "performAnalysisToolStripMenuItem";
            this.performAnalysisToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.performAnalysisToolStripMenuItem.Text = "Perform Analysis (Full)";
            this.performAnalysisToolStripMenuItem.Click += new System.EventHandler(this.performAnalysisToolStripMenuItem_Click);
            // 
            // performAnalysisQuickToolStripMenuItem
            // 
            this.performAnalysisQuickToolStripMenuItem.Name = "performAnalysisQuickToolStripMenuItem";
            this.performAnalysisQuickToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.performAnalysisQuickToolStripMenuItem.Text = "Perform Analysis (Quick)";
            this.performAnalysisQuickToolStripMenuItem.Click += new System.EventHandler(this.performAnalysisQuickToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(202, 6);
            // 
            // importConfigutationToolStripMenuItem
            // 
            this.importConfigutationToolStripMenuItem.Name = "importConfigutationToolStripMenuItem";
            this.importConfigutationToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.importConfigutationToolStripMenuItem.Text = "Import Configutation";
            this.importConfigutationToolStripMenuItem.Click += new System.EventHandler(this.importConfigutationToolStripMenuItem_Click);
            // 
            // loadedPath
            // 
            this.loadedPath.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.loadedPath.Name = "loadedPath";
            this.loadedPath.Size = new System.Drawing.Size(0, 22);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.pplTreeBase1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(715, 443);
            this.splitContainer1.SplitterDistance = 238;
            this.splitContainer1.TabIndex = 1;
            // 
            // pplTreeBase1
            // 
            this.pplTreeBase1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pplTreeBase1.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.pplTreeBase1.Location = new System.Drawing.Point(0, 0);
            this.pplTreeBase1.Name = "pplTreeBase1";
            this.pplTreeBase1.SelectedNodes = ((System.Collections.Generic.List<System.Windows.Forms.TreeNode>)(resources.GetObject("pplTreeBase1.SelectedNodes")));
            this.pplTreeBase1.Size = new System.Drawing.Size(238, 443);
            this.pplTreeBase1.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.pplGridPanel1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.errorList);
            this.splitContainer2.Size = new System.Drawing.Size(473, 443);
            this.splitContainer2.SplitterDistance = 308;
            this.splitContainer2.TabIndex = 0;
            // 
            // pplGridPanel1
            // 
            this.pplGridPanel1.AutoScroll = true;
            this.pplGridPanel1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pplGridPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pplGridPanel1.Location = new System.Drawing.Point(0, 0);
            this.pplGridPanel1.Name = "pplGridPanel1";
            this.pplGridPanel1.Size = new System.Drawing.Size(473, 308);
            this.pplGridPanel1.TabIndex = 0;
            this.pplGridPanel1.EditCompleted += new PPL_Lib.PPLGridPanel.EditCompleteEventHandler(this.pplGridPanel1_EditCompleted);
            // 
            // errorList
            // 
            this.errorList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.errorList.FormattingEnabled = true;
            this.errorList.Location = new System.Drawing.Point(0, 0);
            this.errorList.Name = "errorList";
            this.errorList.Size = new System.Drawing.Size(473, 131);
            this.errorList.TabIndex = 0;
            // 
            // clearToolStripMenuItem
            // 
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            this.clearToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.clearToolStripMenuItem.Text = "Clear C&onfiguration";
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            // 
            // OCalcLE_ConfigurationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(715, 468);
            this.ControlBox = false;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStripTest);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OCalcLE_ConfigurationForm";
            this.ShowInTaskbar = false;
            this.Text = "Collection Configuration";
            this.toolStripTest.ResumeLayout(false);
            this.toolStripTest.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }



        private System.Windows.Forms.ToolStrip toolStripTest;
        private System.Windows.Forms.SplitContainer splitContainer1;
        public PPL_Lib.PPLTreeBase pplTreeBase1;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonConfiguration;
        private System.Windows.Forms.ToolStripMenuItem newConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pITPRConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pENGSConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem oCalcLEConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveConfigurationAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem prepopulatedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem foldersOnlyToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private PPL_Lib.PPLGridPanel pplGridPanel1;
        private System.Windows.Forms.ListBox errorList;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem compileConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem performAnalysisToolStripMenuItem;
        private System.Windows.Forms.ToolStripLabel loadedPath;
        private System.Windows.Forms.ToolStripMenuItem withPlaceholdersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem foldersOnlyToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem withPlaceholdersToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem foldersOnlyToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem dumpConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem saveIncompleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadIncompleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem performAnalysisQuickToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem simpleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem completeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem importConfigutationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearToolStripMenuItem;
    }
}
