-- Schema of the shop's local database and of the central server's database (one file for both):
-- every table and column that the program reads or writes. A journal table j_X holds, for each
-- change of X, the column j + each column of X, its date j_date and its type j_type ('I', 'U', 'D').

create table JOURNAL_TRANSFERT_DONNEES (
    jtd_id int,
    jtd_date datetime,
    jtd_soc int,
    jtd_agence_origine int,
    jtd_agence_dest int,
    jtd_util int,
    jtd_succes char(1),
    jtd_tentative int,
    primary key (jtd_id)
);

create table parametrage (
    param_id int,
    param_agence int,
    param_fourn_reassort int,
    primary key (param_id)
);

create table util_cour (
    uc_spid int,
    uc_util int,
    primary key (uc_spid)
);

create table agence_transfert (
    at_agence int,
    at_cli int,
    at_stock int,
    primary key (at_agence)
);

create table tva (
    tva_id int,
    tva_taux decimal(18,4),
    primary key (tva_id)
);

create table article (
    art_id int,
    art_libelle varchar(100),
    art_pruht int,
    art_tva int,
    primary key (art_id)
);

create table stock_article (
    sa_art int,
    sa_ref int,
    sa_stock int,
    sa_qte decimal(18,4),
    sa_dernier_mvt datetime
);

create table personne (
    pers_id int,
    pers_nom varchar(100),
    pers_prenom varchar(100),
    pers_civ varchar(100),
    pers_tel varchar(100),
    pers_gsm varchar(100),
    pers_fax varchar(100),
    pers_email varchar(100),
    pers_adr1 varchar(100),
    pers_adr2 varchar(100),
    pers_cpost varchar(100),
    pers_BDIS varchar(100),
    pers_pays varchar(100),
    pers_date_naiss datetime,
    pers_lieu_naiss varchar(100),
    pers_effacer char(1),
    pers_refus char(1),
    primary key (pers_id)
);

create table personne_reseau (
    pr_pers int,
    pr_facebook varchar(100),
    pr_twitter varchar(100),
    primary key (pr_pers)
);

create table client_fidele (
    cf_pers int,
    cf_cumul_points decimal(18,4),
    cf_points decimal(18,4),
    cf_code varchar(100),
    primary key (cf_pers)
);

create table client_credit (
    cc_pers int,
    cc_id int,
    cc_poste int,
    cc_detail char(1),
    cc_douteux char(1),
    cc_caution decimal(18,4),
    cc_a_facturer char(1),
    cc_impaye char(1),
    cc_deja_facture char(1),
    cc_carb char(1),
    cc_remarque varchar(100),
    cc_nb_fac int,
    cc_verrou char(1),
    cc_date_verrou datetime,
    cc_suivi_vehic char(1),
    cc_type char(1),
    cc_actif char(1),
    cc_afacturage char(1),
    primary key (cc_id)
);

create table caisse (
    cais_id int,
    cais_fin datetime,
    cais_arrete char(1),
    cais_date_cloture datetime,
    cais_util_clot int,
    cais_soc int,
    cais_fond decimal(18,4),
    primary key (cais_id)
);

create table sous_caisse (
    sc_caisse int,
    sc_id int,
    sc_util int,
    sc_hdeb datetime,
    sc_libelle varchar(100),
    sc_num_impression int,
    sc_controle char(1),
    sc_fond decimal(18,4)
);

create table billetage (
    bil_id int,
    bil_caisse int,
    bil_sous_caisse int,
    bil_util int,
    bil_num int,
    bil_type char(1),
    bil_b500 decimal(18,4),
    bil_b200 decimal(18,4),
    bil_b100 decimal(18,4),
    bil_b50 decimal(18,4),
    bil_b20 decimal(18,4),
    bil_b10 decimal(18,4),
    bil_b5 decimal(18,4),
    bil_p5 decimal(18,4),
    bil_p2 decimal(18,4),
    bil_p1 decimal(18,4),
    bil_p05 decimal(18,4),
    bil_p02 decimal(18,4),
    bil_p01 decimal(18,4),
    bil_p005 decimal(18,4),
    bil_p002 decimal(18,4),
    bil_p001 decimal(18,4),
    bil_cheques decimal(18,4),
    bil_tickets_resto decimal(18,4),
    bil_credit decimal(18,4),
    bil_fond decimal(18,4),
    bil_p10 decimal(18,4),
    bil_r2x25 decimal(18,4),
    bil_r1x25 decimal(18,4),
    bil_r05x40 decimal(18,4),
    bil_r02x40 decimal(18,4),
    bil_r01x40 decimal(18,4),
    bil_r005x50 decimal(18,4),
    bil_r002x50 decimal(18,4),
    bil_r001x50 decimal(18,4),
    bil_especes decimal(18,4)
);

create table compl_billetage (
    cb_mode varchar(100),
    cb_caisse int,
    cb_sous_caisse int,
    cb_montant decimal(18,4),
    cb_util int
);

create table cheque_encaiss (
    ch_id int,
    ch_date datetime,
    ch_montant decimal(18,4),
    ch_date_echeance datetime,
    ch_client int,
    ch_nom varchar(100),
    ch_banque varchar(100),
    ch_num_cheq varchar(100),
    ch_transf char(1),
    ch_encaiss char(1),
    ch_caisse int,
    ch_sous_caisse int,
    ch_facture int,
    ch_ordre varchar(100),
    ch_caisse_sortie int,
    ch_date_sortie datetime,
    ch_agent_sortie int,
    primary key (ch_id)
);

create table cheque_cadeau (
    kdo_id int,
    kdo_soc int,
    kdo_util int,
    kdo_personne int,
    kdo_date_emission datetime,
    kdo_caisse_emission int,
    kdo_sous_caisse_emission int,
    kdo_montant decimal(18,4),
    kdo_num_libre varchar(100),
    kdo_mode_reglement varchar(100),
    kdo_caisse_retour int,
    kdo_sous_caisse_retour int,
    kdo_soc_retour int,
    kdo_validite datetime,
    primary key (kdo_id)
);

create table facture_vente (
    fv_id int,
    fv_date datetime,
    fv_cli int,
    fv_fac_num varchar(100),
    fv_util int,
    fv_date_valid datetime,
    fv_type char(1),
    fv_poste int,
    fv_stock int,
    fv_vendeur int,
    primary key (fv_id)
);

create table bon_liv_vente (
    blv_id int,
    blv_date datetime,
    blv_cli int,
    blv_fac int,
    blv_util int,
    blv_date_valid datetime,
    blv_type char(1),
    blv_poste int,
    blv_stock int,
    primary key (blv_id)
);

create table reservation_client (
    res_id int,
    res_personne int,
    res_date_demande datetime,
    res_agent int,
    res_caisse int,
    res_accompte decimal(18,4),
    res_date_prevue datetime,
    res_ttc decimal(18,4),
    res_clos char(1),
    res_remarque varchar(100),
    res_caisse_retour int,
    res_sous_caisse_retour int,
    res_acc_mode varchar(100),
    primary key (res_id)
);

create table elem_reservation_client (
    erc_res int,
    erc_art int,
    erc_ref int,
    erc_qte decimal(18,4),
    erc_prix_ttc decimal(18,4),
    erc_date_recup datetime
);

create table remarque_vente (
    rv_date datetime,
    rv_remarque varchar(100),
    rv_caisse int,
    rv_sous_caisse int
);

create table retouche (
    ret_id int,
    ret_date_demande datetime,
    ret_personne int,
    ret_prix_ttc decimal(18,4),
    ret_date_paiement datetime,
    ret_date_retour datetime,
    ret_date_rendu datetime,
    ret_user varchar(100),
    ret_commentaire varchar(100),
    ret_clos char(1),
    primary key (ret_id)
);

create table elem_retouche (
    er_retouche int,
    er_art int,
    er_ref int,
    er_commentaire varchar(100),
    er_qte decimal(18,4),
    er_rendu char(1)
);

create table reassort (
    re_id int,
    re_date datetime,
    re_util int,
    primary key (re_id)
);

create table elem_reassort (
    er_id int,
    er_art int,
    er_ref int,
    er_qte decimal(18,4)
);

create table elem_reassort_remarque (
    err_id int,
    err_art int,
    err_ref int,
    err_remarque varchar(100)
);

create table carte_station (
    cs_code varchar(100),
    cs_valeur decimal(18,4),
    cs_personne int,
    cs_caisse_sortie int,
    cs_agent_sortie int,
    cs_sous_caisse_sortie int,
    primary key (cs_code)
);

create table commande_carte (
    cc_id int,
    cc_personne int,
    cc_date_commande datetime,
    cc_date_prevue datetime,
    cc_agent_commande int,
    cc_montant decimal(18,4),
    cc_nombre int,
    cc_reglement int,
    cc_date_regl datetime,
    cc_caisse_regl int,
    cc_agent_regl int,
    cc_sous_caisse_regl int,
    primary key (cc_id)
);

create table reglement_carte (
    rc_caisse int,
    rc_sous_caisse int,
    rc_date datetime,
    rc_code varchar(100),
    rc_commande int,
    rc_agent int,
    rc_montant_vente decimal(18,4),
    rc_mode_compl varchar(100)
);

create table inventaire (
    inv_id int,
    inv_stock int,
    inv_date datetime,
    inv_libelle varchar(100),
    inv_date_traitement datetime,
    inv_util int,
    inv_manuel char(1),
    primary key (inv_id)
);

create table elem_inventaire (
    ev_id int,
    ev_art int,
    ev_ref int,
    ev_qte_th decimal(18,4),
    ev_qte_re decimal(18,4),
    ev_ligne int,
    ev_date datetime,
    ev_res int
);

create table points_fidelite (
    pf_client int,
    pf_date datetime,
    pf_points decimal(18,4),
    pf_agent int,
    pf_caisse int,
    pf_sous_caisse int,
    pf_raison varchar(100)
);

create table transfert_inter_agence (
    tia_id int,
    tia_date datetime,
    tia_stock_origine int,
    tia_stock_dest int,
    tia_agence_origine int,
    tia_agence_dest int,
    tia_caisse int,
    primary key (tia_id)
);

create table elem_transfert_inter_agence (
    etia_id int,
    etia_art int,
    etia_ref int,
    etia_qte decimal(18,4)
);

create table transfert_article (
    ta_art int,
    ta_ref int,
    ta_origine int,
    ta_destination int,
    ta_qte decimal(18,4),
    ta_date_appli datetime,
    ta_date_modif datetime,
    ta_util int,
    ta_valid char(1),
    ta_valeur decimal(18,4)
);

create table bon_livraison (
    bl_id int,
    bl_fournisseur int,
    bl_date_bon datetime,
    bl_date_saisie datetime,
    bl_total_ht decimal(18,4),
    bl_total_tva decimal(18,4),
    bl_util int,
    bl_ref_bon varchar(100),
    bl_fac int,
    bl_saisi char(1),
    bl_stock int,
    primary key (bl_id)
);

create table elem_bon (
    eb_bon int,
    eb_qte decimal(18,4),
    eb_ht decimal(18,4),
    eb_tva decimal(18,4),
    eb_art int,
    eb_ref int,
    eb_ligne int,
    eb_ecotaxe decimal(18,4),
    eb_colis int
);

create table vente (
    v_id int,
    v_date datetime,
    v_transf char(1),
    primary key (v_id)
);

create table reglement (
    regl_id int,
    regl_date datetime,
    regl_montant decimal(18,4),
    regl_transf char(1),
    primary key (regl_id)
);

create table ticket (
    t_numero bigint,
    t_nb_imp int,
    t_code_vendeur int,
    t_code_operateur int,
    t_code_caisse int,
    t_agence int,
    t_nb_client int,
    t_horodatage datetime,
    t_type_operation int,
    t_type_doc int,
    t_nb_lignes int,
    t_signature varchar(100),
    t_1ere_sign varchar(100),
    t_caisse int,
    t_sous_caisse int,
    t_transf int,
    primary key (t_numero)
);

create table commentaire_ticket (
    ct_numero bigint,
    ct_numero_annul bigint,
    ct_commentaire varchar(100),
    ct_transf int
);

create table total_encaissement (
    te_numero bigint,
    te_num_ligne int,
    te_total_ht decimal(18,4),
    te_code_tva int,
    te_taux_tva decimal(18,4),
    te_montant_tva decimal(18,4),
    te_total_ttc decimal(18,4),
    te_transf int
);

create table montant_total_encaissement (
    mte_numero bigint,
    mte_total_ht decimal(18,4),
    mte_total_ttc decimal(18,4),
    mte_transf int
);

create table duplicata_ticket (
    dt_date datetime,
    dt_num_impression int,
    dt_nb_lignes int,
    dt_no_ticket bigint,
    dt_utilisateur int,
    dt_1ere_sign varchar(100),
    dt_signature varchar(100),
    dt_num_poste int,
    dt_num_agence int,
    dt_transf int
);

create table duplicata_bl (
    db_date datetime,
    db_num_impression int,
    db_nb_lignes int,
    db_no_ticket bigint,
    db_utilisateur int,
    db_1ere_sign varchar(100),
    db_signature varchar(100),
    db_num_poste int,
    db_num_agence int,
    db_transf int
);

create table duplicata_facture (
    df_date datetime,
    df_num_impression int,
    df_nb_lignes int,
    df_no_ticket bigint,
    df_utilisateur int,
    df_1ere_sign varchar(100),
    df_signature varchar(100),
    df_num_poste int,
    df_num_agence int,
    df_transf int
);

create table passage_client (
    pc_caisse int,
    pc_sous_caisse int,
    pc_date datetime,
    pc_clifid int,
    pc_transf char(1)
);

create table mvt_caisse (
    mc_caisse int,
    mc_sous_caisse int,
    mc_date_mvt datetime,
    mc_util int,
    mc_libelle varchar(100),
    mc_client int,
    mc_montant decimal(18,4),
    mc_mode_p varchar(100),
    mc_ref int,
    mc_code varchar(100),
    mc_imput_cpt varchar(100),
    mc_transf char(1),
    mc_poste int,
    mc_agence int,
    mc_id_seq bigint,
    mc_signature varchar(100)
);

create table compteur (
    c_agence int,
    c_poste int,
    c_licence varchar(100),
    c_num_ticket int,
    c_signature_ticket varchar(100),
    c_num_vente int,
    c_signature_vente varchar(100),
    c_num_reglement int,
    c_signature_reglement varchar(100),
    c_num_encaissement int,
    c_signature_encaissement varchar(100),
    c_description varchar(100),
    primary key (c_poste)
);

create table vente_vendeur (
    vv_art int,
    vv_vendeur int,
    vv_date datetime,
    vv_transf char(1),
    vv_qte decimal(18,4),
    vv_caisse int
);

create table nb_visiteurs (
    nv_caisse int,
    nv_sous_caisse int,
    nv_nombre int
);

create table vente_ardp (
    va_art int,
    va_date datetime,
    va_caisse int,
    va_poste int,
    va_num bigint,
    va_qte decimal(18,4)
);

create table suivi_remontees_donnees (
    srd_date datetime,
    srd_poste int,
    srd_seq_t_debut bigint,
    srd_seq_t_fin bigint
);

create table j_caisse (
    jcais_id int,
    jcais_fin datetime,
    jcais_arrete char(1),
    jcais_date_cloture datetime,
    jcais_util_clot int,
    jcais_soc int,
    jcais_fond decimal(18,4),
    j_date datetime,
    j_type char(1)
);

create table j_sous_caisse (
    jsc_caisse int,
    jsc_id int,
    jsc_util int,
    jsc_hdeb datetime,
    jsc_libelle varchar(100),
    jsc_num_impression int,
    jsc_controle char(1),
    jsc_fond decimal(18,4),
    j_date datetime,
    j_type char(1)
);

create table j_billetage (
    jbil_id int,
    jbil_caisse int,
    jbil_sous_caisse int,
    jbil_util int,
    jbil_num int,
    jbil_type char(1),
    jbil_b500 decimal(18,4),
    jbil_b200 decimal(18,4),
    jbil_b100 decimal(18,4),
    jbil_b50 decimal(18,4),
    jbil_b20 decimal(18,4),
    jbil_b10 decimal(18,4),
    jbil_b5 decimal(18,4),
    jbil_p5 decimal(18,4),
    jbil_p2 decimal(18,4),
    jbil_p1 decimal(18,4),
    jbil_p05 decimal(18,4),
    jbil_p02 decimal(18,4),
    jbil_p01 decimal(18,4),
    jbil_p005 decimal(18,4),
    jbil_p002 decimal(18,4),
    jbil_p001 decimal(18,4),
    jbil_cheques decimal(18,4),
    jbil_tickets_resto decimal(18,4),
    jbil_credit decimal(18,4),
    jbil_fond decimal(18,4),
    jbil_p10 decimal(18,4),
    jbil_r2x25 decimal(18,4),
    jbil_r1x25 decimal(18,4),
    jbil_r05x40 decimal(18,4),
    jbil_r02x40 decimal(18,4),
    jbil_r01x40 decimal(18,4),
    jbil_r005x50 decimal(18,4),
    jbil_r002x50 decimal(18,4),
    jbil_r001x50 decimal(18,4),
    jbil_especes decimal(18,4),
    j_date datetime,
    j_type char(1)
);

create table j_cheque_encaiss (
    jch_id int,
    jch_date datetime,
    jch_montant decimal(18,4),
    jch_date_echeance datetime,
    jch_client int,
    jch_nom varchar(100),
    jch_banque varchar(100),
    jch_num_cheq varchar(100),
    jch_transf char(1),
    jch_encaiss char(1),
    jch_caisse int,
    jch_sous_caisse int,
    jch_facture int,
    jch_ordre varchar(100),
    jch_caisse_sortie int,
    jch_date_sortie datetime,
    jch_agent_sortie int,
    j_date datetime,
    j_type char(1)
);

create table j_bon_liv_vente (
    jblv_id int,
    jblv_date datetime,
    jblv_cli int,
    jblv_fac int,
    jblv_util int,
    jblv_date_valid datetime,
    jblv_type char(1),
    jblv_poste int,
    jblv_stock int,
    j_date datetime,
    j_type char(1)
);

create table j_facture_vente (
    jfv_id int,
    jfv_date datetime,
    jfv_cli int,
    jfv_fac_num varchar(100),
    jfv_util int,
    jfv_date_valid datetime,
    jfv_type char(1),
    jfv_poste int,
    jfv_stock int,
    jfv_vendeur int,
    j_date datetime,
    j_type char(1)
);

create table j_reservation_client (
    jres_id int,
    jres_personne int,
    jres_date_demande datetime,
    jres_agent int,
    jres_caisse int,
    jres_accompte decimal(18,4),
    jres_date_prevue datetime,
    jres_ttc decimal(18,4),
    jres_clos char(1),
    jres_remarque varchar(100),
    jres_caisse_retour int,
    jres_sous_caisse_retour int,
    jres_acc_mode varchar(100),
    j_date datetime,
    j_type char(1)
);

create table j_remarque_vente (
    jrv_date datetime,
    jrv_remarque varchar(100),
    jrv_caisse int,
    jrv_sous_caisse int,
    j_date datetime,
    j_type char(1)
);

create table j_retouche (
    jret_id int,
    jret_date_demande datetime,
    jret_personne int,
    jret_prix_ttc decimal(18,4),
    jret_date_paiement datetime,
    jret_date_retour datetime,
    jret_date_rendu datetime,
    jret_user varchar(100),
    jret_commentaire varchar(100),
    jret_clos char(1),
    j_date datetime,
    j_type char(1)
);

create table j_reassort (
    jre_id int,
    jre_date datetime,
    jre_util int,
    j_date datetime,
    j_type char(1)
);

create table j_carte_station (
    jcs_code varchar(100),
    jcs_valeur decimal(18,4),
    jcs_personne int,
    jcs_caisse_sortie int,
    jcs_agent_sortie int,
    jcs_sous_caisse_sortie int,
    j_date datetime,
    j_type char(1)
);

create table j_commande_carte (
    jcc_id int,
    jcc_personne int,
    jcc_date_commande datetime,
    jcc_date_prevue datetime,
    jcc_agent_commande int,
    jcc_montant decimal(18,4),
    jcc_nombre int,
    jcc_reglement int,
    jcc_date_regl datetime,
    jcc_caisse_regl int,
    jcc_agent_regl int,
    jcc_sous_caisse_regl int,
    j_date datetime,
    j_type char(1)
);

create table j_reglement_carte (
    jrc_caisse int,
    jrc_sous_caisse int,
    jrc_date datetime,
    jrc_code varchar(100),
    jrc_commande int,
    jrc_agent int,
    jrc_montant_vente decimal(18,4),
    jrc_mode_compl varchar(100),
    j_date datetime,
    j_type char(1)
);

create table j_compl_billetage (
    jcb_mode varchar(100),
    jcb_caisse int,
    jcb_sous_caisse int,
    jcb_montant decimal(18,4),
    jcb_util int,
    j_date datetime,
    j_type char(1)
);

create table j_personne (
    jpers_id int,
    jpers_nom varchar(100),
    jpers_prenom varchar(100),
    jpers_civ varchar(100),
    jpers_tel varchar(100),
    jpers_gsm varchar(100),
    jpers_fax varchar(100),
    jpers_email varchar(100),
    jpers_adr1 varchar(100),
    jpers_adr2 varchar(100),
    jpers_cpost varchar(100),
    jpers_BDIS varchar(100),
    jpers_pays varchar(100),
    jpers_date_naiss datetime,
    jpers_lieu_naiss varchar(100),
    jpers_effacer char(1),
    jpers_refus char(1),
    j_date datetime,
    j_type char(1)
);

create table j_client_credit (
    jcc_pers int,
    jcc_id int,
    jcc_poste int,
    jcc_detail char(1),
    jcc_douteux char(1),
    jcc_caution decimal(18,4),
    jcc_a_facturer char(1),
    jcc_impaye char(1),
    jcc_deja_facture char(1),
    jcc_carb char(1),
    jcc_remarque varchar(100),
    jcc_nb_fac int,
    jcc_verrou char(1),
    jcc_date_verrou datetime,
    jcc_suivi_vehic char(1),
    jcc_type char(1),
    jcc_actif char(1),
    jcc_afacturage char(1),
    j_date datetime,
    j_type char(1)
);

create table j_client_fidele (
    jcf_pers int,
    jcf_cumul_points decimal(18,4),
    jcf_points decimal(18,4),
    jcf_code varchar(100),
    j_date datetime,
    j_type char(1)
);

create table j_personne_reseau (
    jpr_pers int,
    jpr_facebook varchar(100),
    jpr_twitter varchar(100),
    j_date datetime,
    j_type char(1)
);

create table j_points_fidelite (
    jpf_client int,
    jpf_date datetime,
    jpf_points decimal(18,4),
    jpf_agent int,
    jpf_caisse int,
    jpf_sous_caisse int,
    jpf_raison varchar(100),
    j_date datetime,
    j_type char(1)
);

create table j_transfert_inter_agence (
    jtia_id int,
    jtia_date datetime,
    jtia_stock_origine int,
    jtia_stock_dest int,
    jtia_agence_origine int,
    jtia_agence_dest int,
    jtia_caisse int,
    j_date datetime,
    j_type char(1),
    j_util int
);

create table j_cheque_cadeau (
    jkdo_id int,
    jkdo_soc int,
    jkdo_util int,
    jkdo_personne int,
    jkdo_date_emission datetime,
    jkdo_caisse_emission int,
    jkdo_sous_caisse_emission int,
    jkdo_montant decimal(18,4),
    jkdo_num_libre varchar(100),
    jkdo_mode_reglement varchar(100),
    jkdo_caisse_retour int,
    jkdo_sous_caisse_retour int,
    jkdo_soc_retour int,
    jkdo_validite datetime,
    j_date datetime,
    j_type char(1)
);

create table j_nb_visiteurs (
    jnv_caisse int,
    jnv_sous_caisse int,
    jnv_nombre int,
    j_date datetime,
    j_type char(1)
);

create table j_article (
    jart_id int,
    jart_libelle varchar(100),
    jart_pruht int,
    jart_tva int,
    j_date datetime,
    j_type char(1)
);

create table j_stock_article (
    jsa_art int,
    jsa_ref int,
    jsa_stock int,
    jsa_qte decimal(18,4),
    jsa_dernier_mvt datetime,
    j_date datetime,
    j_type char(1)
);

create table j_cotisation_retraite (
    j_date datetime,
    j_type char(1)
);

create table j_cotisation_sal (
    j_date datetime,
    j_type char(1)
);

create table j_elem_paye_repet (
    j_date datetime,
    j_type char(1)
);

create table j_elem_paye (
    j_date datetime,
    j_type char(1)
);

create table j_paye (
    j_date datetime,
    j_type char(1)
);

create table j_retraite_salarie (
    j_date datetime,
    j_type char(1)
);

create table j_emploi (
    j_date datetime,
    j_type char(1)
);

create table j_permis (
    j_date datetime,
    j_type char(1)
);

create table j_banque_personne (
    j_date datetime,
    j_type char(1)
);

create table j_salarie (
    j_date datetime,
    j_type char(1)
);

create table j_ordre_reparation (
    j_date datetime,
    j_type char(1)
);

create table j_mecanicien (
    j_date datetime,
    j_type char(1)
);

create table j_remise_en_cuve (
    j_date datetime,
    j_type char(1)
);

create table j_registre_carb (
    j_date datetime,
    j_type char(1)
);

create table j_jaugeage (
    j_date datetime,
    j_type char(1)
);

create table j_indice_carburant (
    j_date datetime,
    j_type char(1)
);

create table j_elem_inventaire (
    jev_id int,
    jev_art int,
    jev_ref int,
    jev_qte_th decimal(18,4),
    jev_qte_re decimal(18,4),
    jev_ligne int,
    jev_date datetime,
    jev_res int,
    j_date datetime,
    j_type char(1)
);

create table j_inventaire (
    jinv_id int,
    jinv_stock int,
    jinv_date datetime,
    jinv_libelle varchar(100),
    jinv_date_traitement datetime,
    jinv_util int,
    jinv_manuel char(1),
    j_date datetime,
    j_type char(1)
);

create table j_elem_bon (
    jeb_bon int,
    jeb_qte decimal(18,4),
    jeb_ht decimal(18,4),
    jeb_tva decimal(18,4),
    jeb_art int,
    jeb_ref int,
    jeb_ligne int,
    jeb_ecotaxe decimal(18,4),
    jeb_colis int,
    j_date datetime,
    j_type char(1)
);

create table j_bon_livraison (
    jbl_id int,
    jbl_fournisseur int,
    jbl_date_bon datetime,
    jbl_date_saisie datetime,
    jbl_total_ht decimal(18,4),
    jbl_total_tva decimal(18,4),
    jbl_util int,
    jbl_ref_bon varchar(100),
    jbl_fac int,
    jbl_saisi char(1),
    jbl_stock int,
    j_date datetime,
    j_type char(1)
);

create table j_echeancier (
    j_date datetime,
    j_type char(1)
);

create table j_elem_achat (
    j_date datetime,
    j_type char(1)
);

create table j_facture_achat (
    j_date datetime,
    j_type char(1)
);

create table j_entree_stock (
    j_date datetime,
    j_type char(1)
);

create table j_elem_promo (
    j_date datetime,
    j_type char(1)
);

create table j_promotion (
    j_date datetime,
    j_type char(1)
);

create table j_ref_article (
    j_date datetime,
    j_type char(1)
);

create table j_commentaire_fac (
    j_date datetime,
    j_type char(1)
);

create table j_elem_fac_vente (
    j_date datetime,
    j_type char(1)
);

create table j_elem_bl_vente (
    j_date datetime,
    j_type char(1)
);

create table j_commentaire_devis (
    j_date datetime,
    j_type char(1)
);

create table j_elem_devis (
    j_date datetime,
    j_type char(1)
);

create table j_devis (
    j_date datetime,
    j_type char(1)
);

create table j_mvt_caisse (
    jmc_caisse int,
    jmc_sous_caisse int,
    jmc_date_mvt datetime,
    jmc_util int,
    jmc_libelle varchar(100),
    jmc_client int,
    jmc_montant decimal(18,4),
    jmc_mode_p varchar(100),
    jmc_ref int,
    jmc_code varchar(100),
    jmc_imput_cpt varchar(100),
    jmc_transf char(1),
    jmc_poste int,
    jmc_agence int,
    jmc_id_seq bigint,
    jmc_signature varchar(100),
    j_date datetime,
    j_type char(1)
);

create table j_cheque_impaye (
    j_date datetime,
    j_type char(1)
);

create table j_reglement (
    jregl_id int,
    jregl_date datetime,
    jregl_montant decimal(18,4),
    jregl_transf char(1),
    j_date datetime,
    j_type char(1)
);

create table j_vente (
    jv_id int,
    jv_date datetime,
    jv_transf char(1),
    j_date datetime,
    j_type char(1)
);

create table j_vente_stock_fac (
    j_date datetime,
    j_type char(1)
);

create table j_position_stock (
    j_date datetime,
    j_type char(1)
);

create table j_modif_stock_article (
    j_date datetime,
    j_type char(1)
);

create table j_transfert_article (
    jta_art int,
    jta_ref int,
    jta_origine int,
    jta_destination int,
    jta_qte decimal(18,4),
    jta_date_appli datetime,
    jta_date_modif datetime,
    jta_util int,
    jta_valid char(1),
    jta_valeur decimal(18,4),
    j_date datetime,
    j_type char(1)
);

create table j_rayon (
    j_date datetime,
    j_type char(1)
);

create table j_sous_rayon (
    j_date datetime,
    j_type char(1)
);

create table j_immobilisation (
    j_date datetime,
    j_type char(1)
);

create table j_decl_tva (
    j_date datetime,
    j_type char(1)
);

create table j_ecriture_comptable (
    j_date datetime,
    j_type char(1)
);

create table j_ecriture_client (
    j_date datetime,
    j_type char(1)
);

create table j_exercice_comptable (
    j_date datetime,
    j_type char(1)
);

create table j_remise_client (
    j_date datetime,
    j_type char(1)
);

create table j_majoration (
    j_date datetime,
    j_type char(1)
);

create table j_fournisseur (
    j_date datetime,
    j_type char(1)
);

create table j_vehicule_cli (
    j_date datetime,
    j_type char(1)
);

create table j_banque_societe (
    j_date datetime,
    j_type char(1)
);

create table j_param_cheque_cadeau_accompte (
    j_date datetime,
    j_type char(1)
);
