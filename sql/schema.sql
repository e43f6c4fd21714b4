-- The tables that the mappers read and write, in T-SQL (SQL Server).

-- Despatch advices: head and positions
CREATE TABLE dbo.desk (
    desk_key_desk INT NOT NULL,
    desk_mandant TINYINT NOT NULL,
    desk_Dateiname VARCHAR(255) NOT NULL,
    desk_Datum_Versand DATETIME NOT NULL,
    desk_Datum_Eingang DATETIME NULL,
    desk_Dokument_ID VARCHAR(35) NOT NULL,
    desk_Dokument_Datum DATETIME NOT NULL,
    desk_key_fili INT NULL,
    desk_ILN_Lieferant VARCHAR(13) NOT NULL,
    desk_key_lief INT NULL,
    desk_ILN_Hersteller VARCHAR(13) NULL,
    desk_key_herst INT NULL,
    desk_iln_kunde VARCHAR(13) NULL,
    desk_iln_Lieferort VARCHAR(13) NULL,
    desk_iln_empfaenger VARCHAR(13) NULL,
    desk_Sendungsnummer VARCHAR(35) NULL,
    desk_Auftragsnummer_Lieferant VARCHAR(35) NULL,
    desk_Auftragsnummer_Kunde VARCHAR(35) NULL,
    desk_Kundenreferenz VARCHAR(35) NULL,
    desk_Pakete INT NOT NULL,
    desk_Status TINYINT NOT NULL,
    desk_editor SMALLINT NOT NULL,
    desk_Editdat DATETIME NOT NULL,
    desk_Anlagedatum DATETIME NOT NULL,
    PRIMARY KEY (desk_key_desk, desk_mandant)
);

CREATE TABLE dbo.desp (
    desp_Position INT NOT NULL,
    desp_Key_desp INT NOT NULL,
    desp_key_desk INT NOT NULL,
    desp_mandant TINYINT NOT NULL,
    desp_eannr VARCHAR(14) NOT NULL,
    desp_ECC_ID VARCHAR(35) NULL,
    desp_ECC_Groesse VARCHAR(35) NULL,
    desp_pos_ref TINYINT NULL,
    desp_key_agru INT NULL,
    desp_key_aaus TINYINT NULL,
    desp_Menge_Versand INT NOT NULL,
    desp_Menge_Eingang INT NULL,
    desp_Auftragsnummer_Lieferant VARCHAR(35) NULL,
    desp_Auftragsnummer_Kunde VARCHAR(35) NULL,
    desp_Kundenreferenz VARCHAR(35) NULL,
    desp_Paketnummer VARCHAR(35) NULL,
    desp_Status TINYINT NOT NULL,
    desp_editor SMALLINT NOT NULL,
    desp_Editdat DATETIME NOT NULL,
    PRIMARY KEY (desp_Position, desp_Key_desp, desp_key_desk, desp_mandant)
);

-- Imported price records
CREATE TABLE dbo.dipr (
    dipr_Fili_ILNummer VARCHAR(13) NOT NULL,
    dipr_groesse VARCHAR(20) NOT NULL,
    dipr_ausfuehrung TINYINT NOT NULL,
    dipr_SatzNr INT NOT NULL,
    dipr_imp_art VARCHAR(10) NOT NULL,
    dipr_mandant TINYINT NOT NULL,
    dipr_key_dimk INT NOT NULL,
    dipr_eannr VARCHAR(14) NULL,
    dipr_ek_preis DECIMAL(18,4) NULL,
    dipr_ek_waehr VARCHAR(3) NULL,
    dipr_vk_preis DECIMAL(18,4) NULL,
    dipr_vk_waehr VARCHAR(3) NULL,
    dipr_menge INT NULL,
    dipr_editdat DATETIME NOT NULL,
    dipr_editor SMALLINT NOT NULL,
    dipr_key_fili INT NOT NULL,
    dipr_is_groesse VARCHAR(20) NULL,
    dipr_is_grgabez VARCHAR(50) NULL,
    dipr_EK_Brutto DECIMAL(18,4) NULL,
    PRIMARY KEY (dipr_Fili_ILNummer, dipr_groesse, dipr_ausfuehrung, dipr_SatzNr, dipr_imp_art, dipr_mandant, dipr_key_dimk)
);

-- EDI partners with their FTP settings, and the sent order files
CREATE TABLE dbo.edem (
    edem_mandant TINYINT NOT NULL,
    edem_edem DECIMAL(18,0) NOT NULL,
    edem_bez VARCHAR(50) NULL,
    edem_Transferart TINYINT NOT NULL,
    edem_Server1 VARCHAR(255) NULL,
    edem_Server2 VARCHAR(255) NULL,
    edem_Login VARCHAR(50) NULL,
    edem_Password_private VARCHAR(255) NULL,
    edem_Password_public VARCHAR(255) NULL,
    edem_format VARCHAR(10) NULL,
    edem_Pfad_Order VARCHAR(255) NULL,
    edem_Pfad_Kataloge VARCHAR(255) NULL,
    edem_Pfad_bilder VARCHAR(255) NULL,
    edem_edi_Keine_Zuordnung VARCHAR(255) NULL,
    edem_Filialweise TINYINT NOT NULL,
    edem_ExpImp TINYINT NOT NULL,
    edem_Passives_Ftp BIT NOT NULL,
    edem_Pfad_DesAdv VARCHAR(255) NULL
);

CREATE TABLE dbo.edex (
    edex_key_fili INT NOT NULL,
    edex_wdh TINYINT NOT NULL,
    edex_BestNr INT NOT NULL,
    edex_mandant TINYINT NOT NULL,
    edex_fili_iln VARCHAR(13) NULL,
    edex_key_lief INT NOT NULL,
    edex_edem DECIMAL(18,0) NOT NULL,
    edex_Format VARCHAR(10) NULL,
    edex_Filialweise TINYINT NULL,
    edex_Datei VARCHAR(255) NULL,
    edex_Gesendet DATETIME NULL,
    edex_lief_wdh SMALLINT NOT NULL,
    edex_Datei_Id VARCHAR(35) NULL,
    edex_Nachricht_ID VARCHAR(35) NULL,
    edex_Anlagedatum DATETIME NOT NULL,
    edex_anlageeditor SMALLINT NOT NULL
);

-- Size scales and sport categories
CREATE TABLE dbo.frgg (
    frgg_gg VARCHAR(10) NOT NULL,
    frgg_refgg VARCHAR(10) NOT NULL,
    frgg_pos_ref TINYINT NOT NULL,
    frgg_druckgroesse VARCHAR(10) NOT NULL,
    frgg_eingabegroesse VARCHAR(10) NULL,
    frgg_herkunft TINYINT NOT NULL,
    frgg_editdat DATETIME NULL,
    PRIMARY KEY (frgg_gg, frgg_refgg, frgg_pos_ref)
);

CREATE TABLE dbo.fzgg (
    fzgg_fedas VARCHAR(10) NOT NULL,
    fzgg_refgg VARCHAR(10) NOT NULL,
    fzgg_aktiv BIT NOT NULL,
    fzgg_editdat DATETIME NOT NULL,
    fzgg_version VARCHAR(10) NOT NULL,
    PRIMARY KEY (fzgg_fedas, fzgg_refgg)
);

-- Imports: head, articles, sizes and prices, category mappings
CREATE TABLE dbo.impk (
    impk_mandant TINYINT NOT NULL,
    impk_key_impk INT NOT NULL,
    impk_format VARCHAR(20) NOT NULL,
    impk_dateiname VARCHAR(255) NOT NULL,
    impk_ersteller VARCHAR(35) NULL,
    impk_empfaenger VARCHAR(35) NULL,
    impk_erstelldatum DATETIME NOT NULL,
    impk_nachrichtenid INT NOT NULL,
    impk_nachrichtennr VARCHAR(35) NULL,
    impk_status TINYINT NOT NULL,
    impk_editor SMALLINT NOT NULL,
    impk_editdat DATETIME NOT NULL,
    PRIMARY KEY (impk_mandant, impk_key_impk)
);

CREATE TABLE dbo.impa (
    impa_mandant TINYINT NOT NULL,
    impa_key_impk INT NOT NULL,
    impa_key_impa INT NOT NULL,
    impa_aktion VARCHAR(10) NULL,
    impa_gln_hersteller VARCHAR(13) NULL,
    impa_warengrp VARCHAR(20) NULL,
    impa_warengrp_bez VARCHAR(50) NULL,
    impa_lianr VARCHAR(35) NOT NULL,
    impa_libez VARCHAR(100) NULL,
    impa_farbe VARCHAR(20) NULL,
    impa_farbe_bez VARCHAR(50) NULL,
    impa_key_saison SMALLINT NULL,
    impa_sais_bez VARCHAR(50) NULL,
    impa_trademark VARCHAR(20) NULL,
    impa_trademark_bez VARCHAR(50) NULL,
    impa_mwst_typ SMALLINT NOT NULL,
    impa_mwst_satz DECIMAL(18,4) NULL,
    impa_key_mwkz SMALLINT NULL,
    impa_beschreibung VARCHAR(4000) NULL,
    impa_onlineshop_beschreibung VARCHAR(4000) NULL,
    impa_status TINYINT NOT NULL,
    impa_editor SMALLINT NOT NULL,
    impa_editdat DATETIME NOT NULL,
    PRIMARY KEY (impa_mandant, impa_key_impk, impa_key_impa)
);

CREATE TABLE dbo.impg (
    impg_mandant TINYINT NOT NULL,
    impg_key_impk INT NOT NULL,
    impg_key_impa INT NOT NULL,
    impg_key_impg INT NOT NULL,
    impg_ean VARCHAR(14) NOT NULL,
    impg_groesse VARCHAR(20) NOT NULL,
    impg_ek_waehrung VARCHAR(3) NULL,
    impg_vk_waehrung VARCHAR(3) NULL,
    impg_ek_netto DECIMAL(18,4) NULL,
    impg_vk_soll DECIMAL(18,4) NULL,
    impg_vk_mond DECIMAL(18,4) NULL,
    impg_status TINYINT NOT NULL,
    impg_editor SMALLINT NOT NULL,
    impg_editdat DATETIME NOT NULL,
    PRIMARY KEY (impg_mandant, impg_key_impk, impg_key_impa, impg_key_impg)
);

CREATE TABLE dbo.kums (
    kums_kategorie VARCHAR(50) NOT NULL,
    kums_imp_bez VARCHAR(50) NOT NULL,
    kums_imp_art VARCHAR(10) NOT NULL,
    kums_key_dimk INT NOT NULL,
    kums_mandant TINYINT NOT NULL,
    kums_wawi_key VARCHAR(20) NOT NULL,
    kums_wawi_bez VARCHAR(50) NULL,
    kums_status BIT NULL,
    kums_editdat DATETIME NOT NULL,
    kums_editor SMALLINT NOT NULL,
    PRIMARY KEY (kums_kategorie, kums_imp_bez, kums_imp_art, kums_key_dimk, kums_mandant)
);

-- EDI settings per supplier (supplier key 0: the default row)
CREATE TABLE dbo.lein (
    lein_mandant TINYINT NOT NULL,
    lein_key_lief INT NOT NULL,
    lein_manuelle_artikelanlage BIT NOT NULL,
    lein_bestnr_modell_tausch BIT NOT NULL,
    lein_doppelte_bestnr BIT NOT NULL,
    lein_doppelte_modellnamen BIT NOT NULL,
    lein_eans_nach_x_monaten_loeschen TINYINT NOT NULL,
    lein_stellen_farbid TINYINT NOT NULL,
    lein_default_farb VARCHAR(10) NOT NULL,
    lein_default_matr VARCHAR(10) NULL,
    lein_default_wgru_setzen BIT NOT NULL,
    lein_mapping_fedas_auf_eas BIT NOT NULL,
    lein_vksoll_aus_pricat BIT NOT NULL,
    lein_vksoll_in_vkmond BIT NOT NULL,
    lein_eckpreisrundung BIT NOT NULL,
    lein_ek_uebernehmen BIT NOT NULL,
    lein_farbid_lief_hinter_bestnr BIT NOT NULL,
    lein_ist_bonusfaehig BIT NOT NULL,
    lein_default_wgru VARCHAR(10) NOT NULL,
    lein_editor SMALLINT NOT NULL,
    lein_editdat DATETIME NOT NULL,
    lein_benutze_sortiment_ean BIT NOT NULL,
    lein_auftragssplitting BIT NOT NULL,
    lein_keine_OrdRsp BIT NOT NULL,
    lein_keine_OrdRspAenderung BIT NOT NULL,
    lein_wgru_keine_Umsetzung BIT NOT NULL,
    lein_Bemerkungsfeld BIT NOT NULL,
    lein_key_vert INT NULL,
    lein_keine_ekbrutto_aenderung BIT NOT NULL,
    lein_keine_eknetto_aenderung BIT NOT NULL,
    lein_einheitlicher_liefertermin BIT NOT NULL,
    lein_lieferort INT NULL,
    lein_rechnungsempfaenger_filialebene BIT NOT NULL,
    PRIMARY KEY (lein_mandant, lein_key_lief)
);

-- Mail inboxes
CREATE TABLE dbo.mail (
    mail_mail INT NOT NULL,
    mail_mandant TINYINT NOT NULL,
    mail_server VARCHAR(255) NOT NULL,
    mail_login VARCHAR(255) NOT NULL,
    mail_password VARCHAR(255) NULL,
    mail_loeschen BIT NOT NULL,
    mail_ssl BIT NOT NULL,
    mail_anhangverzeichnis VARCHAR(255) NULL,
    mail_dateiextension VARCHAR(20) NULL,
    mail_dateifilter VARCHAR(255) NULL,
    mail_download BIT NOT NULL,
    mail_clientid VARCHAR(255) NULL,
    mail_tenantid VARCHAR(255) NULL,
    mail_verarbeitungsart TINYINT NOT NULL,
    mail_token VARCHAR(4000) NULL,
    mail_port INT NOT NULL,
    PRIMARY KEY (mail_mail, mail_mandant)
);

-- Order confirmation lines
CREATE TABLE dbo.ordc (
    ordc_mandant TINYINT NOT NULL,
    ordc_bestnr INT NOT NULL,
    ordc_lfd_nr SMALLINT NOT NULL,
    ordc_key_fili INT NOT NULL,
    ordc_key_agru INT NOT NULL,
    ordc_key_aaus TINYINT NOT NULL,
    ordc_pos_ref TINYINT NOT NULL,
    ordc_key_ordk INT NOT NULL,
    ordc_menge INT NULL,
    ordc_liefertermin DATETIME NULL,
    ordc_ek_netto DECIMAL(18,4) NULL,
    ordc_ek_brutto DECIMAL(18,4) NULL,
    ordc_vk_soll DECIMAL(18,4) NULL,
    ordc_ek_lief DECIMAL(18,4) NULL,
    ordc_waer VARCHAR(3) NULL,
    ordc_kurs DECIMAL(18,6) NULL,
    ordc_anlagedatum DATETIME NOT NULL,
    ordc_editor SMALLINT NOT NULL,
    ordc_editdat DATETIME NOT NULL,
    PRIMARY KEY (ordc_mandant, ordc_bestnr, ordc_lfd_nr, ordc_key_fili, ordc_key_agru, ordc_key_aaus, ordc_pos_ref, ordc_key_ordk)
);

-- Barcodes of showcase articles
CREATE TABLE dbo.sarz (
    sarz_key_wart INT NOT NULL,
    sarz_ean VARCHAR(14) NOT NULL,
    sarz_key_agru INT NULL,
    sarz_editdat DATETIME NOT NULL,
    sarz_anlagedatum DATETIME NOT NULL,
    PRIMARY KEY (sarz_key_wart, sarz_ean)
);

-- Master data the mappers join
CREATE TABLE dbo.lief (
    lief_mandant TINYINT NOT NULL,
    lief_key_lief INT NOT NULL,
    lief_lief INT NULL,
    lief_kurz VARCHAR(50) NULL,
    lief_ilnummer VARCHAR(13) NULL,
    lief_edem_abse DECIMAL(18,0) NULL,
    lief_deldat DATETIME NULL,
    lief_deleditor SMALLINT NULL
);

CREATE TABLE dbo.sais (
    sais_mandant TINYINT NOT NULL,
    sais_key_saison SMALLINT NOT NULL,
    sais_jzkz TINYINT NOT NULL,
    sais_bez VARCHAR(50) NULL
);

CREATE TABLE dbo.aean (
    aean_ean13 VARCHAR(14) NOT NULL,
    aean_key_agru INT NOT NULL
);

CREATE TABLE dbo.agru (
    agru_mandant TINYINT NOT NULL,
    agru_key_agru INT NOT NULL,
    agru_matchcode INT NULL,
    agru_anr VARCHAR(35) NULL,
    agru_gg VARCHAR(10) NULL,
    agru_schaufensterartikel BIT NOT NULL,
    agru_editdat DATETIME NULL,
    agru_editor SMALLINT NULL
);

CREATE TABLE dbo.aaus (
    aaus_mandant TINYINT NOT NULL,
    aaus_key_agru INT NOT NULL,
    aaus_key_aaus TINYINT NOT NULL,
    aaus_bild_name VARCHAR(255) NULL,
    aaus_lianr VARCHAR(35) NULL
);

CREATE TABLE dbo.attr (
    attr_mandant TINYINT NOT NULL,
    attr_key_agru INT NOT NULL,
    attr_key_aaus TINYINT NOT NULL,
    attr_selviro_lieferantenanr VARCHAR(35) NULL
);

CREATE TABLE dbo.grps (
    grps_mandant TINYINT NOT NULL,
    grps_gg VARCHAR(10) NOT NULL,
    grps_pos_ref TINYINT NOT NULL,
    grps_groesse VARCHAR(10) NULL
);

CREATE TABLE dbo.fili (
    fili_mandant TINYINT NOT NULL,
    fili_key_fili INT NOT NULL,
    fili_fili DECIMAL(18,0) NOT NULL,
    fili_kurz VARCHAR(50) NULL
);

CREATE TABLE dbo.bkop (
    bkop_mandant TINYINT NOT NULL,
    bkop_bestnr INT NOT NULL,
    bkop_editdat DATETIME NOT NULL,
    bkop_auftragsnr VARCHAR(35) NULL,
    bkop_memo VARCHAR(4000) NULL,
    bkop_auftrag_lief VARCHAR(35) NULL,
    bkop_statuswe TINYINT NOT NULL,
    bkop_beig INT NOT NULL,
    bkop_key_saison SMALLINT NOT NULL,
    bkop_key_lief INT NOT NULL,
    bkop_gedruckt DATETIME NULL
);

CREATE TABLE dbo.beig (
    beig_mandant TINYINT NOT NULL,
    beig_eigenschaft INT NOT NULL,
    beig_bez VARCHAR(50) NULL
);

CREATE TABLE dbo.bpar (
    bpar_mandant TINYINT NOT NULL,
    bpar_bestnr INT NOT NULL,
    bpar_lfd_nr SMALLINT NOT NULL,
    bpar_key_agru INT NOT NULL,
    bpar_key_aaus TINYINT NOT NULL,
    bpar_editdat DATETIME NOT NULL,
    bpar_liefzeit DATETIME NOT NULL,
    bpar_valuta INT NOT NULL
);

CREATE TABLE dbo.bpag (
    bpag_mandant TINYINT NOT NULL,
    bpag_bestnr INT NOT NULL,
    bpag_lfd_nr SMALLINT NOT NULL,
    bpag_key_agru INT NOT NULL,
    bpag_key_aaus TINYINT NOT NULL,
    bpag_key_fili INT NOT NULL,
    bpag_key_herst INT NOT NULL,
    bpag_pos_ref TINYINT NOT NULL,
    bpag_menge DECIMAL(18,4) NOT NULL,
    bpag_ek DECIMAL(18,4) NOT NULL,
    bpag_ek_brutto DECIMAL(18,4) NOT NULL,
    bpag_ek_lief DECIMAL(18,4) NOT NULL,
    bpag_vk_soll_brutto DECIMAL(18,4) NOT NULL,
    bpag_vk_soll_netto DECIMAL(18,4) NOT NULL,
    bpag_ek_kosten DECIMAL(18,4) NOT NULL,
    bpag_eing_menge DECIMAL(18,4) NOT NULL
);

CREATE TABLE dbo.farb (
    farb_farbe VARCHAR(10) NOT NULL,
    farb_bez VARCHAR(50) NULL
);

CREATE TABLE dbo.matr (
    matr_matr VARCHAR(10) NOT NULL,
    matr_bez VARCHAR(50) NULL
);

CREATE TABLE dbo.wgru (
    wgru_warengrp VARCHAR(10) NOT NULL,
    wgru_kurz VARCHAR(50) NULL
);

CREATE TABLE dbo.vert (
    vert_key_vert INT NOT NULL,
    vert_bez VARCHAR(50) NULL
);

CREATE TABLE dbo.nose (
    nose_mandant TINYINT NOT NULL,
    nose_key_lief INT NOT NULL,
    nose_beig INT NOT NULL
);
