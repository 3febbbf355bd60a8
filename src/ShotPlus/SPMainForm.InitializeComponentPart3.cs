using System;

namespace Galmevo.ShotPlus
{
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    using DevExpress.XtraBars;

    /// <summary>
    /// The main application form. 
    /// </summary>
    /// <remarks>
    /// note: as the main form this class has some non-standard code which 
    /// may not be present in other forms within the application
    /// </remarks>
    public partial class SPMainForm
    {
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the Forms Designer.
        /// </summary>
        private void InitializeComponentPart3()
        {
            ComponentResourceManager resources = new ComponentResourceManager( typeof( SPMainForm ) );
            barFileExportStrataIntercepts.LinksPersistInfo.AddRange( new LinkPersistInfo[] { new LinkPersistInfo( mnuFileExportStrataDepths ), new LinkPersistInfo( mnuFileExportStrataPositions ) } );
            barFileExportStrataIntercepts.Name = "barFileExportStrataIntercepts";
            resources.ApplyResources( mnuFileExportStrataDepths, "mnuFileExportStrataDepths" );
            mnuFileExportStrataDepths.CategoryGuid = new Guid( "3fce4c90-47de-4ab0-91a2-882bb9a1580f" );
            mnuFileExportStrataDepths.Id = 640;
            mnuFileExportStrataDepths.Name = "mnuFileExportStrataDepths";
            mnuFileExportStrataDepths.ItemClick += mnuFileExportStrataDepths_ItemClick;
            resources.ApplyResources( mnuFileExportStrataPositions, "mnuFileExportStrataPositions" );
            mnuFileExportStrataPositions.CategoryGuid = new Guid( "3fce4c90-47de-4ab0-91a2-882bb9a1580f" );
            mnuFileExportStrataPositions.Id = 639;
            mnuFileExportStrataPositions.Name = "mnuFileExportStrataPositions";
            mnuFileExportStrataPositions.ItemClick += mnuFileExportStrataPositions_ItemClick;
            resources.ApplyResources( mnuFileExportIredes, "mnuFileExportIredes" );
            mnuFileExportIredes.CategoryGuid = new Guid( "3fce4c90-47de-4ab0-91a2-882bb9a1580f" );
            mnuFileExportIredes.Id = 436;
            mnuFileExportIredes.ItemShortcut = new BarShortcut( Keys.Control | Keys.Shift | Keys.X );
            mnuFileExportIredes.Name = "mnuFileExportIredes";
            mnuFileExportIredes.ItemClick += mnuFileExportIredes_ItemClick;
            resources.ApplyResources( mnuFileExportFiringDataCosines, "mnuFileExportFiringDataCosines" );
            mnuFileExportFiringDataCosines.CategoryGuid = new Guid( "3fce4c90-47de-4ab0-91a2-882bb9a1580f" );
            mnuFileExportFiringDataCosines.Id = 278;
            mnuFileExportFiringDataCosines.Name = "mnuFileExportFiringDataCosines";
            mnuFileExportFiringDataCosines.ItemClick += mnuFileExportFiringDataCosines_ItemClick;
            resources.ApplyResources( mnuFileExportFiringExtendedCosines, "mnuFileExportFiringExtendedCosines" );
            mnuFileExportFiringExtendedCosines.CategoryGuid = new Guid( "f88205d0-0d2d-4c3a-ba46-c8adce332118" );
            mnuFileExportFiringExtendedCosines.Id = 633;
            mnuFileExportFiringExtendedCosines.Name = "mnuFileExportFiringExtendedCosines";
            mnuFileExportFiringExtendedCosines.ItemClick += mnuFileExportFiringExtendedCosines_ItemClick;
            resources.ApplyResources( mnuFileExportDeckTable, "mnuFileExportDeckTable" );
            mnuFileExportDeckTable.CategoryGuid = new Guid( "3fce4c90-47de-4ab0-91a2-882bb9a1580f" );
            mnuFileExportDeckTable.Id = 381;
            mnuFileExportDeckTable.Name = "mnuFileExportDeckTable";
            mnuFileExportDeckTable.Visibility = BarItemVisibility.Never;
            mnuFileExportDeckTable.ItemClick += mnuFileExportDeckTable_ItemClick;
            resources.ApplyResources( mnuFileExportLoadSheet, "mnuFileExportLoadSheet" );
            mnuFileExportLoadSheet.CategoryGuid = new Guid( "3fce4c90-47de-4ab0-91a2-882bb9a1580f" );
            mnuFileExportLoadSheet.Id = 452;
            mnuFileExportLoadSheet.Name = "mnuFileExportLoadSheet";
            mnuFileExportLoadSheet.ItemClick += mnuFileExportLoadSheet_ItemClick;
            resources.ApplyResources( mnuFileMineSight3D, "mnuFileMineSight3D" );
            mnuFileMineSight3D.Id = 481;
            mnuFileMineSight3D.Name = "mnuFileMineSight3D";
            mnuFileMineSight3D.ItemClick += mnuFileMineSight3D_ItemClick;
            resources.ApplyResources( mnuFileExportEls, "mnuFileExportEls" );
            mnuFileExportEls.CategoryGuid = new Guid( "3fce4c90-47de-4ab0-91a2-882bb9a1580f" );
            mnuFileExportEls.Id = 517;
            mnuFileExportEls.Name = "mnuFileExportEls";
            mnuFileExportEls.ItemClick += mnuFileExportEls_ItemClick;
            resources.ApplyResources( mnuFileExportSurpac, "mnuFileExportSurpac" );
            mnuFileExportSurpac.CategoryGuid = new Guid( "3fce4c90-47de-4ab0-91a2-882bb9a1580f" );
            mnuFileExportSurpac.Id = 518;
            mnuFileExportSurpac.Name = "mnuFileExportSurpac";
            mnuFileExportSurpac.ItemClick += mnuFileExportSurpac_ItemClick;
            resources.ApplyResources( mnuFileExportLeica, "mnuFileExportLeica" );
            mnuFileExportLeica.CategoryGuid = new Guid( "3fce4c90-47de-4ab0-91a2-882bb9a1580f" );
            mnuFileExportLeica.Id = 567;
            mnuFileExportLeica.Name = "mnuFileExportLeica";
            mnuFileExportLeica.ItemClick += mnuFileExportLeica_ItemClick;
            resources.ApplyResources( mnuFileExportKml, "mnuFileExportKml" );
            mnuFileExportKml.CategoryGuid = new Guid( "3fce4c90-47de-4ab0-91a2-882bb9a1580f" );
            mnuFileExportKml.Id = 666;
            mnuFileExportKml.Name = "mnuFileExportKml";
            mnuFileExportKml.ItemClick += mnuFileExportKml_ItemClick;
            resources.ApplyResources( mnuFileExportProfileLogs, "mnuFileExportProfileLogs" );
            mnuFileExportProfileLogs.CategoryGuid = new Guid( "3fce4c90-47de-4ab0-91a2-882bb9a1580f" );
            mnuFileExportProfileLogs.Id = 671;
            mnuFileExportProfileLogs.Name = "mnuFileExportProfileLogs";
            mnuFileExportProfileLogs.ItemClick += mnuFileExportProfileLogs_ItemClick;
            resources.ApplyResources( mnuPrintSub, "mnuPrintSub" );
            mnuPrintSub.CategoryGuid = new Guid( "f88205d0-0d2d-4c3a-ba46-c8adce332118" );
            mnuPrintSub.Id = 146;
            mnuPrintSub.LinksPersistInfo.AddRange( new LinkPersistInfo[] { new LinkPersistInfo( mnuPrintReports ), new LinkPersistInfo( mnuFilePrintView ), new LinkPersistInfo( mnuPrintMgrTool ) } );
            mnuPrintSub.Name = "mnuPrintSub";
            resources.ApplyResources( mnuFileExit, "mnuFileExit" );
            mnuFileExit.CategoryGuid = new Guid( "f88205d0-0d2d-4c3a-ba46-c8adce332118" );
            mnuFileExit.Id = 16;
            mnuFileExit.Name = "mnuFileExit";
            mnuFileExit.ItemClick += mnuFileExit_ItemClick;
            resources.ApplyResources( mnuFileRecentFiles, "mnuFileRecentFiles" );
            mnuFileRecentFiles.CategoryGuid = new Guid( "f88205d0-0d2d-4c3a-ba46-c8adce332118" );
            mnuFileRecentFiles.Id = 47;
            mnuFileRecentFiles.Name = "mnuFileRecentFiles";
            mnuFileRecentFiles.ListItemClick += mnuFileRecentFiles_ListItemClick;
            mnuFileRecentFiles.GetItemData += mnuFileRecentFiles_GetItemData;
            resources.ApplyResources( mnuEdit, "mnuEdit" );
            mnuEdit.CategoryGuid = new Guid( "151a1566-112a-4a96-b0ed-a8842fc5fb53" );
            mnuEdit.Id = 22;
            mnuEdit.LinksPersistInfo.AddRange( new LinkPersistInfo[] { new LinkPersistInfo( mnuEditUndo ), new LinkPersistInfo( mnuEditRedo ), new LinkPersistInfo( mnuEditCut, true ), new LinkPersistInfo( mnuEditCopy ), new LinkPersistInfo( mnuEditCopyImage ), new LinkPersistInfo( mnuEditPaste ), new LinkPersistInfo( mnuEditSelect, true ), new LinkPersistInfo( mnuEditEdit ), new LinkPersistInfo( mnuEditDelete ), new LinkPersistInfo( mnuEditOptions, true ), new LinkPersistInfo( mnuLanguage ), new LinkPersistInfo( mnuDisplayUnits ), new LinkPersistInfo( mnuToolbarIconStyle ), new LinkPersistInfo( mnuEditTemplates ), new LinkPersistInfo( mnuEditProperties, true ), new LinkPersistInfo( mnuEditDesignData ), new LinkPersistInfo( mnuEditResourceAvailability ), new LinkPersistInfo( mnuEditBlastOutcomes ), new LinkPersistInfo( mnuEditResourceCostScheme ) } );
            mnuEdit.Name = "mnuEdit";
            mnuEdit.Popup += mnuEdit_Popup;
            resources.ApplyResources( mnuEditCopyImage, "mnuEditCopyImage" );
            mnuEditCopyImage.CategoryGuid = new Guid( "fb02598f-bf06-45b4-9b78-4ec9e0722226" );
            mnuEditCopyImage.Id = 157;
            mnuEditCopyImage.Name = "mnuEditCopyImage";
            mnuEditCopyImage.ItemClick += mnuEditCopyImage_ItemClick;
            resources.ApplyResources( mnuEditSelect, "mnuEditSelect" );
            mnuEditSelect.CategoryGuid = new Guid( "fb02598f-bf06-45b4-9b78-4ec9e0722226" );
            mnuEditSelect.Id = 163;
            mnuEditSelect.LinksPersistInfo.AddRange( new LinkPersistInfo[] { new LinkPersistInfo( mnuEditSelectAll ), new LinkPersistInfo( mnuEditSelectNone ), new LinkPersistInfo( mnuEditSelectLike ), new LinkPersistInfo( mnuEditSelectExactly ), new LinkPersistInfo( mnuEditSelectInvert ) } );
            mnuEditSelect.Name = "mnuEditSelect";
            resources.ApplyResources( mnuEditSelectAll, "mnuEditSelectAll" );
            mnuEditSelectAll.CategoryGuid = new Guid( "fb02598f-bf06-45b4-9b78-4ec9e0722226" );
            mnuEditSelectAll.Id = 164;
            mnuEditSelectAll.Name = "mnuEditSelectAll";
            mnuEditSelectAll.ItemClick += mnuEditSelectAll_ItemClick;
            resources.ApplyResources( mnuEditSelectNone, "mnuEditSelectNone" );
            mnuEditSelectNone.CategoryGuid = new Guid( "fb02598f-bf06-45b4-9b78-4ec9e0722226" );
            mnuEditSelectNone.Id = 165;
            mnuEditSelectNone.Name = "mnuEditSelectNone";
            mnuEditSelectNone.ItemClick += mnuEditSelectNone_ItemClick;
            resources.ApplyResources( mnuEditSelectLike, "mnuEditSelectLike" );
            mnuEditSelectLike.CategoryGuid = new Guid( "fb02598f-bf06-45b4-9b78-4ec9e0722226" );
            mnuEditSelectLike.Id = 166;
            mnuEditSelectLike.Name = "mnuEditSelectLike";
            mnuEditSelectLike.ItemClick += mnuEditSelectLike_ItemClick;
            resources.ApplyResources( mnuEditSelectExactly, "mnuEditSelectExactly" );
            mnuEditSelectExactly.CategoryGuid = new Guid( "fb02598f-bf06-45b4-9b78-4ec9e0722226" );
            mnuEditSelectExactly.Id = 167;
            mnuEditSelectExactly.Name = "mnuEditSelectExactly";
            mnuEditSelectExactly.ItemClick += mnuEditSelectExactly_ItemClick;
            resources.ApplyResources( mnuEditSelectInvert, "mnuEditSelectInvert" );
            mnuEditSelectInvert.CategoryGuid = new Guid( "fb02598f-bf06-45b4-9b78-4ec9e0722226" );
            mnuEditSelectInvert.Id = 428;
            mnuEditSelectInvert.Name = "mnuEditSelectInvert";
            mnuEditSelectInvert.ItemClick += mnuEditSelectInvert_ItemClick;
            resources.ApplyResources( mnuEditEdit, "mnuEditEdit" );
            mnuEditEdit.CategoryGuid = new Guid( "fb02598f-bf06-45b4-9b78-4ec9e0722226" );
            mnuEditEdit.Id = 169;
            mnuEditEdit.ImageOptions.DisabledImage = Properties.Resources.SP_Icon_Edit_Selected_Disabled;
            mnuEditEdit.ImageOptions.Image = Properties.Resources.SP_Icon_Edit_Selected;
            mnuEditEdit.Name = "mnuEditEdit";
            mnuEditEdit.ItemClick += mnuEditEdit_ItemClick;
            resources.ApplyResources( mnuEditOptions, "mnuEditOptions" );
            mnuEditOptions.CategoryGuid = new Guid( "f3e72eda-c8de-4225-aa61-896995fe94f6" );
            mnuEditOptions.Id = 48;
            mnuEditOptions.ImageOptions.DisabledImage = Properties.Resources.SP_Icon_Settings_Disabled;
            mnuEditOptions.ImageOptions.Image = Properties.Resources.SP_Icon_Settings;
            mnuEditOptions.Name = "mnuEditOptions";
            mnuEditOptions.ItemClick += mnuEditProgramSettings_ItemClick;
            resources.ApplyResources( mnuLanguage, "mnuLanguage" );
            mnuLanguage.CategoryGuid = new Guid( "fb02598f-bf06-45b4-9b78-4ec9e0722226" );
            mnuLanguage.Id = 562;
            mnuLanguage.LinksPersistInfo.AddRange( new LinkPersistInfo[] { new LinkPersistInfo( mnuLanguageEnglish ), new LinkPersistInfo( mnuLanguageSpanish ), new LinkPersistInfo( mnuLanguageFrench ), new LinkPersistInfo( mnuLanguageRussian ), new LinkPersistInfo( mnuLanguageGerman ), new LinkPersistInfo( mnuLanguageIndonesian ), new LinkPersistInfo( mnuLanguageSimplifiedChinese ), new LinkPersistInfo( mnuLanguageSwedish ), new LinkPersistInfo( mnuLanguageNorwegian ) } );
            mnuLanguage.Name = "mnuLanguage";
            resources.ApplyResources( mnuLanguageEnglish, "mnuLanguageEnglish" );
            mnuLanguageEnglish.CategoryGuid = new Guid( "091d69b0-b23d-481f-b01e-781331504d34" );
            mnuLanguageEnglish.GroupIndex = 201;
            mnuLanguageEnglish.Id = 552;
            mnuLanguageEnglish.Name = "mnuLanguageEnglish";
            mnuLanguageEnglish.Tag = "en";
            mnuLanguageEnglish.CheckedChanged += mnuLanguage_CheckedChanged;
            resources.ApplyResources( mnuLanguageSpanish, "mnuLanguageSpanish" );
            mnuLanguageSpanish.CategoryGuid = new Guid( "091d69b0-b23d-481f-b01e-781331504d34" );
            mnuLanguageSpanish.GroupIndex = 201;
            mnuLanguageSpanish.Id = 553;
            mnuLanguageSpanish.Name = "mnuLanguageSpanish";
            mnuLanguageSpanish.Tag = "es";
            mnuLanguageSpanish.CheckedChanged += mnuLanguage_CheckedChanged;
            resources.ApplyResources( mnuLanguageFrench, "mnuLanguageFrench" );
            mnuLanguageFrench.CategoryGuid = new Guid( "091d69b0-b23d-481f-b01e-781331504d34" );
            mnuLanguageFrench.GroupIndex = 201;
            mnuLanguageFrench.Id = 554;
            mnuLanguageFrench.Name = "mnuLanguageFrench";
            mnuLanguageFrench.Tag = "fr";
            mnuLanguageFrench.CheckedChanged += mnuLanguage_CheckedChanged;
            resources.ApplyResources( mnuLanguageRussian, "mnuLanguageRussian" );
            mnuLanguageRussian.CategoryGuid = new Guid( "091d69b0-b23d-481f-b01e-781331504d34" );
            mnuLanguageRussian.GroupIndex = 201;
            mnuLanguageRussian.Id = 555;
            mnuLanguageRussian.Name = "mnuLanguageRussian";
            mnuLanguageRussian.Tag = "ru";
            mnuLanguageRussian.CheckedChanged += mnuLanguage_CheckedChanged;
            resources.ApplyResources( mnuLanguageGerman, "mnuLanguageGerman" );
            mnuLanguageGerman.CategoryGuid = new Guid( "091d69b0-b23d-481f-b01e-781331504d34" );
            mnuLanguageGerman.GroupIndex = 201;
            mnuLanguageGerman.Id = 556;
            mnuLanguageGerman.Name = "mnuLanguageGerman";
            mnuLanguageGerman.Tag = "de";
            mnuLanguageGerman.CheckedChanged += mnuLanguage_CheckedChanged;
            resources.ApplyResources( mnuLanguageIndonesian, "mnuLanguageIndonesian" );
            mnuLanguageIndonesian.CategoryGuid = new Guid( "091d69b0-b23d-481f-b01e-781331504d34" );
            mnuLanguageIndonesian.GroupIndex = 201;
            mnuLanguageIndonesian.Id = 557;
            mnuLanguageIndonesian.Name = "mnuLanguageIndonesian";
            mnuLanguageIndonesian.Tag = "id";
            mnuLanguageIndonesian.CheckedChanged += mnuLanguage_CheckedChanged;
            resources.ApplyResources( mnuLanguageSimplifiedChinese, "mnuLanguageSimplifiedChinese" );
            mnuLanguageSimplifiedChinese.CategoryGuid = new Guid( "091d69b0-b23d-481f-b01e-781331504d34" );
            mnuLanguageSimplifiedChinese.GroupIndex = 201;
            mnuLanguageSimplifiedChinese.Id = 559;
            mnuLanguageSimplifiedChinese.Name = "mnuLanguageSimplifiedChinese";
            mnuLanguageSimplifiedChinese.Tag = "zh-Hans";
            mnuLanguageSimplifiedChinese.CheckedChanged += mnuLanguage_CheckedChanged;
            resources.ApplyResources( mnuLanguageSwedish, "mnuLanguageSwedish" );
            mnuLanguageSwedish.CategoryGuid = new Guid( "091d69b0-b23d-481f-b01e-781331504d34" );
            mnuLanguageSwedish.GroupIndex = 201;
            mnuLanguageSwedish.Id = 560;
            mnuLanguageSwedish.Name = "mnuLanguageSwedish";
            mnuLanguageSwedish.Tag = "sv";
            mnuLanguageSwedish.CheckedChanged += mnuLanguage_CheckedChanged;
            resources.ApplyResources( mnuLanguageNorwegian, "mnuLanguageNorwegian" );
            mnuLanguageNorwegian.CategoryGuid = new Guid( "091d69b0-b23d-481f-b01e-781331504d34" );
            mnuLanguageNorwegian.GroupIndex = 201;
            mnuLanguageNorwegian.Id = 561;
            mnuLanguageNorwegian.Name = "mnuLanguageNorwegian";
            mnuLanguageNorwegian.Tag = "no";
            mnuLanguageNorwegian.CheckedChanged += mnuLanguage_CheckedChanged;
            resources.ApplyResources( mnuDisplayUnits, "mnuDisplayUnits" );
            mnuDisplayUnits.CategoryGuid = new Guid( "fb02598f-bf06-45b4-9b78-4ec9e0722226" );
            mnuDisplayUnits.Id = 565;
            mnuDisplayUnits.LinksPersistInfo.AddRange( new LinkPersistInfo[] { new LinkPersistInfo( mnuDisplayUnitsMetric ), new LinkPersistInfo( mnuDisplayUnitsImperial ), new LinkPersistInfo( mnuDisplayUnitsImperialFeetAndInches, true ) } );
            mnuDisplayUnits.Name = "mnuDisplayUnits";
            mnuDisplayUnitsMetric.BindableChecked = true;
            resources.ApplyResources( mnuDisplayUnitsMetric, "mnuDisplayUnitsMetric" );
            mnuDisplayUnitsMetric.CategoryGuid = new Guid( "47c77500-9e96-4b60-bbc4-a89d6e70f274" );
            mnuDisplayUnitsMetric.Checked = true;
            mnuDisplayUnitsMetric.GroupIndex = 202;
            mnuDisplayUnitsMetric.Id = 563;
            mnuDisplayUnitsMetric.Name = "mnuDisplayUnitsMetric";
            mnuDisplayUnitsMetric.CheckedChanged += mnuDisplayUnits_CheckedChanged;
            resources.ApplyResources( mnuDisplayUnitsImperial, "mnuDisplayUnitsImperial" );
            mnuDisplayUnitsImperial.CategoryGuid = new Guid( "47c77500-9e96-4b60-bbc4-a89d6e70f274" );
            mnuDisplayUnitsImperial.GroupIndex = 202;
            mnuDisplayUnitsImperial.Id = 564;
            mnuDisplayUnitsImperial.Name = "mnuDisplayUnitsImperial";
            //
            // mnuDisplayUnitsImperialFeetAndInches
            //
            resources.ApplyResources( mnuDisplayUnitsImperialFeetAndInches, "mnuDisplayUnitsImperialFeetAndInches" );
            mnuDisplayUnitsImperialFeetAndInches.CategoryGuid = new Guid( "47c77500-9e96-4b60-bbc4-a89d6e70f274" );
            mnuDisplayUnitsImperialFeetAndInches.Enabled = false;
            mnuDisplayUnitsImperialFeetAndInches.Id = 566;
            mnuDisplayUnitsImperialFeetAndInches.Name = "mnuDisplayUnitsImperialFeetAndInches";
            //
            // mnuToolbarIconStyle
            //
            resources.ApplyResources( mnuToolbarIconStyle, "mnuToolbarIconStyle" );
            mnuToolbarIconStyle.CategoryGuid = new Guid( "151a1566-112a-4a96-b0ed-a8842fc5fb53" );
            mnuToolbarIconStyle.Id = 542;
            mnuToolbarIconStyle.LinksPersistInfo.AddRange( new LinkPersistInfo[] { new LinkPersistInfo( mnuCheckIconsClassic ), new LinkPersistInfo( mnuCheckIconsNew ) } );
            mnuToolbarIconStyle.Name = "mnuToolbarIconStyle";
            mnuToolbarIconStyle.Visibility = BarItemVisibility.Never;
            //
            // mnuCheckIconsClassic
            //
            resources.ApplyResources( mnuCheckIconsClassic, "mnuCheckIconsClassic" );
            mnuCheckIconsClassic.CategoryGuid = new Guid( "151a1566-112a-4a96-b0ed-a8842fc5fb53" );
            mnuCheckIconsClassic.GroupIndex = 203;
            mnuCheckIconsClassic.Id = 543;
            mnuCheckIconsClassic.Name = "mnuCheckIconsClassic";
            mnuCheckIconsClassic.CheckedChanged += mnuCheckIcons_CheckedChanged;
            //
            // mnuCheckIconsNew
            //
            mnuCheckIconsNew.BindableChecked = true;
            resources.ApplyResources( mnuCheckIconsNew, "mnuCheckIconsNew" );
            mnuCheckIconsNew.CategoryGuid = new Guid( "151a1566-112a-4a96-b0ed-a8842fc5fb53" );
            mnuCheckIconsNew.Checked = true;
            mnuCheckIconsNew.GroupIndex = 203;
            mnuCheckIconsNew.Id = 541;
            mnuCheckIconsNew.Name = "mnuCheckIconsNew";
            mnuCheckIconsNew.CheckedChanged += mnuCheckIcons_CheckedChanged;
            //
            // mnuEditTemplates
            //
            resources.ApplyResources( mnuEditTemplates, "mnuEditTemplates" );
            mnuEditTemplates.CategoryGuid = new Guid( "fb02598f-bf06-45b4-9b78-4ec9e0722226" );
            mnuEditTemplates.Id = 355;
            mnuEditTemplates.Name = "mnuEditTemplates";
            mnuEditTemplates.ItemClick += mnuEditTemplates_ItemClick;
            //
            // mnuEditProperties
            //
            resources.ApplyResources( mnuEditProperties, "mnuEditProperties" );
            mnuEditProperties.CategoryGuid = new Guid( "fb02598f-bf06-45b4-9b78-4ec9e0722226" );
            mnuEditProperties.Id = 151;
            mnuEditProperties.ImageOptions.DisabledImage = Properties.Resources.SP_Icon_Blast_Properties_Disabled;
            mnuEditProperties.ImageOptions.Image = Properties.Resources.SP_Icon_Blast_Properties;
            mnuEditProperties.Name = "mnuEditProperties";
            mnuEditProperties.ItemClick += mnuEditProperties_ItemClick;
            //
            // mnuEditDesignData
            //
            resources.ApplyResources( mnuEditDesignData, "mnuEditDesignData" );
            mnuEditDesignData.CategoryGuid = new Guid( "fb02598f-bf06-45b4-9b78-4ec9e0722226" );
            mnuEditDesignData.Id = 320;
            mnuEditDesignData.ImageOptions.DisabledImage = Properties.Resources.SP_Icon_Hole_Type_Design_Defaults_Disabled;
            mnuEditDesignData.ImageOptions.Image = Properties.Resources.SP_Icon_Hole_Type_Design_Defaults;
            mnuEditDesignData.Name = "mnuEditDesignData";
            mnuEditDesignData.ItemClick += mnuEditDesignData_ItemClick;
            //
            // mnuEditResourceAvailability
            //
            resources.ApplyResources( mnuEditResourceAvailability, "mnuEditResourceAvailability" );
            mnuEditResourceAvailability.CategoryGuid = new Guid( "fb02598f-bf06-45b4-9b78-4ec9e0722226" );
            mnuEditResourceAvailability.Id = 173;
            mnuEditResourceAvailability.ImageOptions.DisabledImage = Properties.Resources.SP_Icon_Resource_Manager_Disabled;
            mnuEditResourceAvailability.ImageOptions.Image = Properties.Resources.SP_Icon_Resource_Manager;
            mnuEditResourceAvailability.Name = "mnuEditResourceAvailability";
            mnuEditResourceAvailability.ItemClick += mnuEditResourceAvailability_ItemClick;
            //
            // mnuEditBlastOutcomes
            //
            resources.ApplyResources( mnuEditBlastOutcomes, "mnuEditBlastOutcomes" );
            mnuEditBlastOutcomes.CategoryGuid = new Guid( "fb02598f-bf06-45b4-9b78-4ec9e0722226" );
            mnuEditBlastOutcomes.Id = 172;
            mnuEditBlastOutcomes.ImageOptions.DisabledImage = Properties.Resources.SP_Icon_Blast_Outcomes_Disabled;
            mnuEditBlastOutcomes.ImageOptions.Image = Properties.Resources.SP_Icon_Blast_Outcomes;
            mnuEditBlastOutcomes.Name = "mnuEditBlastOutcomes";
            mnuEditBlastOutcomes.ItemClick += mnuEditBlastOutcomes_ItemClick;
            //
            // mnuEditResourceCostScheme
            //
            resources.ApplyResources( mnuEditResourceCostScheme, "mnuEditResourceCostScheme" );
            mnuEditResourceCostScheme.CategoryGuid = new Guid( "fb02598f-bf06-45b4-9b78-4ec9e0722226" );
            mnuEditResourceCostScheme.Enabled = false;
            mnuEditResourceCostScheme.Id = 504;
            mnuEditResourceCostScheme.ImageOptions.DisabledImage = Properties.Resources.SP_Icon_Resource_Costs_Disabled;
            mnuEditResourceCostScheme.ImageOptions.Image = Properties.Resources.SP_Icon_Resource_Costs;
            mnuEditResourceCostScheme.Name = "mnuEditResourceCostScheme";
            mnuEditResourceCostScheme.ItemClick += mnuEditResourceCostScheme_ItemClick;
            //
            // mnuView
            //
            resources.ApplyResources( mnuView, "mnuView" );
            mnuView.CategoryGuid = new Guid( "151a1566-112a-4a96-b0ed-a8842fc5fb53" );
            mnuView.Id = 23;
            mnuView.LinksPersistInfo.AddRange( new LinkPersistInfo[] { new LinkPersistInfo( mnuViewAll ), new LinkPersistInfo( mnuViewCollarsOnly ), new LinkPersistInfo( mnuReverseDrawOrder ), new LinkPersistInfo( mnuViewBlastView, true ), new LinkPersistInfo( mnuViewSetBlastOrientation ), new LinkPersistInfo( mnuViewLayerManager, true ), new LinkPersistInfo( mnuViewVisibilityManager ), new LinkPersistInfo( mnuViewWindowManager ), new LinkPersistInfo( mnuViewFilterAndSearch ), new LinkPersistInfo( mnuViewOverviewWindow, true ), new LinkPersistInfo( mnuViewFlyThru ), new LinkPersistInfo( mnuViewBullseye ), new LinkPersistInfo( mnuCalculationsExceptions ), new LinkPersistInfo( mnuFrontRowTool ), new LinkPersistInfo( mnuViewHorizontalSlice ), new LinkPersistInfo( mnuViewRowCheckView ), new LinkPersistInfo( mnuViewSectionView ), new LinkPersistInfo( mnuViewLoading ), new LinkPersistInfo( mnuViewVolumeOverview ) } );
            mnuView.Name = "mnuView";
            mnuView.Popup += mnuView_Popup;
            //
            // mnuViewAll
            //
            resources.ApplyResources( mnuViewAll, "mnuViewAll" );
            mnuViewAll.CategoryGuid = new Guid( "634bdd7d-4d23-47e2-88e5-082109c6fcfa" );
            mnuViewAll.Id = 177;
            mnuViewAll.Name = "mnuViewAll";
            mnuViewAll.ItemClick += mnuViewAll_ItemClick;
            //
            // mnuViewCollarsOnly
            //
            resources.ApplyResources( mnuViewCollarsOnly, "mnuViewCollarsOnly" );
            mnuViewCollarsOnly.CategoryGuid = new Guid( "634bdd7d-4d23-47e2-88e5-082109c6fcfa" );
            mnuViewCollarsOnly.Id = 178;
            mnuViewCollarsOnly.Name = "mnuViewCollarsOnly";
            mnuViewCollarsOnly.ItemClick += mnuViewCollarsOnly_ItemClick;
            //
            // mnuReverseDrawOrder
            //
            resources.ApplyResources( mnuReverseDrawOrder, "mnuReverseDrawOrder" );
            mnuReverseDrawOrder.CategoryGuid = new Guid( "634bdd7d-4d23-47e2-88e5-082109c6fcfa" );
            mnuReverseDrawOrder.Id = 417;
            mnuReverseDrawOrder.Name = "mnuReverseDrawOrder";
            mnuReverseDrawOrder.ItemClick += mnuReverseDrawOrder_ItemClick;
            //
            // mnuViewBlastView
            //
            resources.ApplyResources( mnuViewBlastView, "mnuViewBlastView" );
            mnuViewBlastView.CategoryGuid = new Guid( "634bdd7d-4d23-47e2-88e5-082109c6fcfa" );
            mnuViewBlastView.Id = 179;
            mnuViewBlastView.Name = "mnuViewBlastView";
            mnuViewBlastView.ItemClick += mnuViewBlastView_ItemClick;
            //
            // mnuViewSetBlastOrientation
            //
            resources.ApplyResources( mnuViewSetBlastOrientation, "mnuViewSetBlastOrientation" );
            mnuViewSetBlastOrientation.CategoryGuid = new Guid( "634bdd7d-4d23-47e2-88e5-082109c6fcfa" );
            mnuViewSetBlastOrientation.Id = 485;
            mnuViewSetBlastOrientation.Name = "mnuViewSetBlastOrientation";
            mnuViewSetBlastOrientation.ItemClick += mnuViewSetBlastOrientation_ItemClick;
            //
            // mnuViewLayerManager
            //
            resources.ApplyResources( mnuViewLayerManager, "mnuViewLayerManager" );
            mnuViewLayerManager.CategoryGuid = new Guid( "634bdd7d-4d23-47e2-88e5-082109c6fcfa" );
            mnuViewLayerManager.Id = 57;
            mnuViewLayerManager.ImageOptions.DisabledImage = Properties.Resources.SP_Icon_Layer_Manager_Disabled;
            mnuViewLayerManager.ImageOptions.Image = Properties.Resources.SP_Icon_Layer_Manager;
            mnuViewLayerManager.Name = "mnuViewLayerManager";
            mnuViewLayerManager.ItemClick += mnuViewLayerManager_ItemClick;
            //
            // mnuViewVisibilityManager
            //
            resources.ApplyResources( mnuViewVisibilityManager, "mnuViewVisibilityManager" );
            mnuViewVisibilityManager.CategoryGuid = new Guid( "634bdd7d-4d23-47e2-88e5-082109c6fcfa" );
            mnuViewVisibilityManager.Id = 181;
            mnuViewVisibilityManager.ImageOptions.DisabledImage = Properties.Resources.SP_Icon_Visibility_Manager_Disabled;
            mnuViewVisibilityManager.ImageOptions.Image = Properties.Resources.SP_Icon_Visibility_Manager;
            mnuViewVisibilityManager.Name = "mnuViewVisibilityManager";
            mnuViewVisibilityManager.ItemClick += mnuViewVisibilityManager_ItemClick;
            //
            // mnuViewWindowManager
            //
            resources.ApplyResources( mnuViewWindowManager, "mnuViewWindowManager" );
            mnuViewWindowManager.CategoryGuid = new Guid( "634bdd7d-4d23-47e2-88e5-082109c6fcfa" );
            mnuViewWindowManager.Id = 145;
            mnuViewWindowManager.ImageOptions.DisabledImage = Properties.Resources.SP_Icon_Window_Manager_Disabled;
            mnuViewWindowManager.ImageOptions.Image = Properties.Resources.SP_Icon_Window_Manager;
            mnuViewWindowManager.Name = "mnuViewWindowManager";
            mnuViewWindowManager.ItemClick += mnuViewWindowManager_ItemClick;
            //
            // mnuViewFilterAndSearch
            //
            resources.ApplyResources( mnuViewFilterAndSearch, "mnuViewFilterAndSearch" );
            mnuViewFilterAndSearch.CategoryGuid = new Guid( "634bdd7d-4d23-47e2-88e5-082109c6fcfa" );
            mnuViewFilterAndSearch.Id = 590;
            mnuViewFilterAndSearch.Name = "mnuViewFilterAndSearch";
            mnuViewFilterAndSearch.ItemClick += mnuViewFilterAndSearch_ItemClick;
            //
            // mnuViewOverviewWindow
            //
            resources.ApplyResources( mnuViewOverviewWindow, "mnuViewOverviewWindow" );
            mnuViewOverviewWindow.CategoryGuid = new Guid( "634bdd7d-4d23-47e2-88e5-082109c6fcfa" );
            mnuViewOverviewWindow.Id = 302;
            mnuViewOverviewWindow.ImageOptions.DisabledImage = Properties.Resources.SP_Icon_Overview_Disabled;
            mnuViewOverviewWindow.ImageOptions.Image = Properties.Resources.SP_Icon_Overview;
            mnuViewOverviewWindow.ItemShortcut = new BarShortcut( Keys.Control | Keys.Shift | Keys.O );
            mnuViewOverviewWindow.Name = "mnuViewOverviewWindow";
            mnuViewOverviewWindow.ItemClick += mnuViewOverviewWindow_ItemClick;
            //
            // mnuViewFlyThru
            //
            resources.ApplyResources( mnuViewFlyThru, "mnuViewFlyThru" );
            mnuViewFlyThru.CategoryGuid = new Guid( "634bdd7d-4d23-47e2-88e5-082109c6fcfa" );
            mnuViewFlyThru.Id = 316;
            mnuViewFlyThru.ImageOptions.DisabledImage = Properties.Resources.SP_Icon_Fly_Through_Disabled;
            mnuViewFlyThru.ImageOptions.Image = Properties.Resources.SP_Icon_Fly_Through;
            mnuViewFlyThru.Name = "mnuViewFlyThru";
            mnuViewFlyThru.Visibility = BarItemVisibility.Never;
            mnuViewFlyThru.ItemClick += mnuViewFlyThru_ItemClick;
            //
            // mnuViewBullseye
            //
            resources.ApplyResources( mnuViewBullseye, "mnuViewBullseye" );
            mnuViewBullseye.CategoryGuid = new Guid( "634bdd7d-4d23-47e2-88e5-082109c6fcfa" );
            mnuViewBullseye.Id = 317;
            mnuViewBullseye.ImageOptions.DisabledImage = Properties.Resources.SP_Icon_Bullseye_View_Disabled;
            mnuViewBullseye.ImageOptions.Image = Properties.Resources.SP_Icon_Bullseye_View;
            mnuViewBullseye.ItemShortcut = new BarShortcut( Keys.Control | Keys.Shift | Keys.Y );
            mnuViewBullseye.Name = "mnuViewBullseye";
            mnuViewBullseye.ItemClick += mnuViewBullseye_ItemClick;
            //
            // mnuCalculationsExceptions
            //
            resources.ApplyResources( mnuCalculationsExceptions, "mnuCalculationsExceptions" );
            mnuCalculationsExceptions.CategoryGuid = new Guid( "d0117753-d39e-41f7-8ec9-c3833a79d31f" );
            mnuCalculationsExceptions.Id = 415;
            mnuCalculationsExceptions.ImageOptions.DisabledImage = Properties.Resources.SP_Icon_Exceptions_View_Disabled;
            mnuCalculationsExceptions.ImageOptions.Image = Properties.Resources.SP_Icon_Exceptions_View;
            mnuCalculationsExceptions.ItemShortcut = new BarShortcut( Keys.Control | Keys.Shift | Keys.E );
            mnuCalculationsExceptions.Name = "mnuCalculationsExceptions";
            mnuCalculationsExceptions.ItemClick += mnuCalculationsExceptions_ItemClick;
            //
            // mnuFrontRowTool
            //
            resources.ApplyResources( mnuFrontRowTool, "mnuFrontRowTool" );
            mnuFrontRowTool.CategoryGuid = new Guid( "d170e1af-4238-489e-84c4-4527405a949e" );
            mnuFrontRowTool.GroupIndex = 2;
            mnuFrontRowTool.Id = 129;
            mnuFrontRowTool.ImageOptions.DisabledImage = Properties.Resources.SP_Icon_Front_Row_View_Disabled;
            mnuFrontRowTool.ImageOptions.Image = Properties.Resources.SP_Icon_Front_Row_View;
            mnuFrontRowTool.ItemShortcut = new BarShortcut( Keys.Control | Keys.Shift | Keys.W );
            mnuFrontRowTool.Name = "mnuFrontRowTool";
            mnuFrontRowTool.ItemClick += mnuFrontRow_ItemClick;
            //
            // mnuViewHorizontalSlice
            //
            resources.ApplyResources( mnuViewHorizontalSlice, "mnuViewHorizontalSlice" );
            mnuViewHorizontalSlice.CategoryGuid = new Guid( "634bdd7d-4d23-47e2-88e5-082109c6fcfa" );
            mnuViewHorizontalSlice.Id = 322;
            mnuViewHorizontalSlice.ImageOptions.DisabledImage = Properties.Resources.SP_Icon_Horizontal_Slice_View_Disabled;
            mnuViewHorizontalSlice.ImageOptions.Image = Properties.Resources.SP_Icon_Horizontal_Slice_View;
            mnuViewHorizontalSlice.ItemShortcut = new BarShortcut( Keys.Control | Keys.Shift | Keys.H );
            mnuViewHorizontalSlice.Name = "mnuViewHorizontalSlice";
            mnuViewHorizontalSlice.ItemClick += mnuViewHorizontalSlice_ItemClick;
            //
            // mnuViewRowCheckView
            //
            resources.ApplyResources( mnuViewRowCheckView, "mnuViewRowCheckView" );
            mnuViewRowCheckView.CategoryGuid = new Guid( "634bdd7d-4d23-47e2-88e5-082109c6fcfa" );
            mnuViewRowCheckView.Id = 424;
            mnuViewRowCheckView.ImageOptions.DisabledImage = Properties.Resources.SP_Icon_Row_Check_View_Disabled;
            mnuViewRowCheckView.ImageOptions.Image = Properties.Resources.SP_Icon_Row_Check_View;
            mnuViewRowCheckView.ItemShortcut = new BarShortcut( Keys.Control | Keys.Shift | Keys.R );
            mnuViewRowCheckView.Name = "mnuViewRowCheckView";
            mnuViewRowCheckView.ItemClick += mnuViewRowCheckView_ItemClick;
            //
            // mnuViewSectionView
            //
            resources.ApplyResources( mnuViewSectionView, "mnuViewSectionView" );
            mnuViewSectionView.CategoryGuid = new Guid( "634bdd7d-4d23-47e2-88e5-082109c6fcfa" );
            mnuViewSectionView.Id = 430;
            mnuViewSectionView.ImageOptions.DisabledImage = Properties.Resources.SP_Icon_Section_View_Disabled;
            mnuViewSectionView.ImageOptions.Image = Properties.Resources.SP_Icon_Section_View;
            mnuViewSectionView.ItemShortcut = new BarShortcut( Keys.Control | Keys.Shift | Keys.S );
            mnuViewSectionView.Name = "mnuViewSectionView";
            mnuViewSectionView.ItemClick += mnuViewSectionView_ItemClick;
            //
            // mnuViewLoading
            //
            resources.ApplyResources( mnuViewLoading, "mnuViewLoading" );
            mnuViewLoading.CategoryGuid = new Guid( "634bdd7d-4d23-47e2-88e5-082109c6fcfa" );
            mnuViewLoading.Id = 197;
            mnuViewLoading.ImageOptions.DisabledImage = Properties.Resources.SP_Icon_View_Hole_Loading_Disabled;
            mnuViewLoading.ImageOptions.Image = Properties.Resources.SP_Icon_View_Hole_Loading;
            mnuViewLoading.ItemShortcut = new BarShortcut( Keys.Control | Keys.Shift | Keys.L );
            mnuViewLoading.Name = "mnuViewLoading";
            mnuViewLoading.CheckedChanged += mnuViewLoading_CheckedChanged;
            //
            // mnuViewVolumeOverview
            //
            resources.ApplyResources( mnuViewVolumeOverview, "mnuViewVolumeOverview" );
        }
        #endregion
    }
}
