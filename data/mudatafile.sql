-- Sample MU datafile (mudatafile.sqlite), shared by ZALNERIA and ZALDETIX. Sample values only;
-- lengths in mm, resistances in kN (moments in Nm), temperatures in degrees C. Images and PDFs: ID 0 = none;
-- installation picture 1 is the blank image DataPack packs beside the database (ZALNERIA's report reads it);
-- help documents 11-13 are blank PDFs it packs there too, as the family pictures 201-202, product sheets 101 and 103
-- and approval documents 102 and 104.
CREATE TABLE datafile (ID INTEGER PRIMARY KEY, UserID INTEGER, Name TEXT, Version TEXT);
CREATE TABLE Family (ID INTEGER PRIMARY KEY, DatafileID INTEGER, Sort INTEGER, Anchorname TEXT, Type TEXT, AnchorType TEXT, Assessment TEXT, Approval TEXT, DesignMethods TEXT, Steel TEXT, YesNo INTEGER, PrestressedSlabs INTEGER, C1215 INTEGER, C1620 INTEGER, C2025 INTEGER, ImgID INTEGER, InstallationID INTEGER, PdfID INTEGER, PdfApprovalID INTEGER);
CREATE TABLE FamilyBaseMaterial (ID INTEGER PRIMARY KEY, FamilyID INTEGER, MaterialID INTEGER);
CREATE TABLE Temperature (ID INTEGER PRIMARY KEY, FamilyID INTEGER, TempKey INTEGER, LongTerm REAL, ShortTerm REAL);
CREATE TABLE Anchor (ID INTEGER PRIMARY KEY, FamilyID INTEGER, Sort INTEGER, D0 REAL, Dnom REAL, Df REAL, D REAL, Dv REAL, Hnom REAL, Hef REAL, H0 REAL, Hmin REAL, Cmin REAL, NutHeight REAL, MRks REAL, GammaMs REAL, GammaMc REAL, ShearGammaMs REAL, ShearVrks REAL, TensGammaMs REAL, TensNrks REAL, C1215GammaMc REAL, C1620GammaMc REAL, CcrN_C1215 REAL, CcrN_C1620 REAL, SminC1215 REAL, SminC1620 REAL, HminC1215 REAL, HminC1620 REAL, C1215T1 REAL, C1215T2 REAL, C1215T3 REAL, C1215T4 REAL, C1215T5 REAL, C1620T1 REAL, C1620T2 REAL, C1620T3 REAL, C1620T4 REAL, C1620T5 REAL, AGammanrks REAL, AGammanrkp REAL, AGammanrkc REAL, AGammavrks REAL, AGammavrkc REAL, AGammavrkcp REAL, AGammacrsp REAL, ANrks REAL, ANrkp REAL, AK REAL, AScrn REAL, ACcrn REAL, AScrsp REAL, ACcrsp REAL, Alf REAL, AC3037 REAL, AC4050 REAL, AC5060 REAL, N0rksp REAL, ACmag REAL, ASmag REAL, ASmin REAL, ACmin REAL, AVrks REAL, CB_Ccr REAL, CB_Scr REAL, CB_Cmag REAL, CB_Smag REAL, BCSmin REAL, BCCmin REAL, BCHmin REAL, BC_GammaMc REAL, BC_F0Rk_C1215 REAL, BC_C1215_F0RkT1 REAL, BC_C1215_F0RkT2 REAL, BC_C1215_F0RkT3 REAL, BC_C1215_F0RkT4 REAL, BC_C1215_F0RkT5 REAL, BC_C1620_Smin REAL, BC_C1620_Cmin REAL, BC_C1620_Hmin REAL, BC_C1620_GammaMc REAL, BC_F0Rk_C1620 REAL, BC_C1620_F0RkT1 REAL, BC_C1620_F0RkT2 REAL, BC_C1620_F0RkT3 REAL, BC_C1620_F0RkT4 REAL, BC_C1620_F0RkT5 REAL);
CREATE TABLE Assortment (ID INTEGER PRIMARY KEY, AnchorID INTEGER, Artnr TEXT, Realname TEXT, Tfix REAL, Tfixmin REAL, Tfixmax REAL);
CREATE TABLE AnchorBaseMaterial (ID INTEGER PRIMARY KEY, AnchorID INTEGER, MaterialID INTEGER, Hmin REAL, Cmin REAL, Smin REAL, SminAg REAL, Smin1ag REAL, Smin2ag REAL, Smin1fe REAL, Smin2fe REAL, PssScr REAL, PssCcr REAL);
CREATE TABLE AnchorBulk_Strenght (ID INTEGER PRIMARY KEY, AnchorID INTEGER, BaseMaterialID INTEGER, StrenghtClass TEXT, F0Rk REAL, GammaMc REAL, FrkT1 REAL, FrkT2 REAL, FrkT3 REAL, FrkT4 REAL, FrkT5 REAL);
CREATE TABLE BaseMaterial (ID INTEGER PRIMARY KEY, Name TEXT, Category TEXT, ImageID INTEGER);
CREATE TABLE Bulk_Strenght (ID INTEGER PRIMARY KEY, BaseMaterialID INTEGER, CompStrFb REAL, StrenghtClass TEXT);
CREATE TABLE helpfiles (ID INTEGER PRIMARY KEY, wordID INTEGER);

INSERT INTO datafile VALUES (1, 0, 'Sample MU datafile', 'engine 1.0');

-- Base materials: category a = concrete (prestressed slabs; concrete by class has no row), b-d = masonry.
INSERT INTO BaseMaterial VALUES (1, 'Solid clay brick', 'b', 0), (2, 'Vertically perforated clay brick', 'c', 0), (3, 'Autoclaved aerated concrete', 'd', 0), (4, 'Prestressed hollow core slab', 'a', 0);
INSERT INTO Bulk_Strenght VALUES (1, 1, 12, 'Mz 12'), (2, 1, 20, 'Mz 20'), (3, 2, 12, 'HLz 12'), (4, 3, 2, 'PP2'), (5, 3, 4, 'PP4'), (6, 4, 45, 'C45/55');

-- Family 1: plastic frame anchor, ETAG 020 (masonry b-d and concrete from C12/15); family 2: bolt anchor, ETAG 001 (concrete from C20/25, prestressed slabs).
INSERT INTO Family VALUES
  (1, 1, 1, 'Frame plug FP', 'Plastic', 'Plastic', 'ETAG 020', 'ETA sample 020', '', '4', 1, 0, 1, 1, 1, 201, 1, 101, 102),
  (2, 1, 2, 'Bolt anchor BA', 'Mechanical', 'Mechanical', 'ETAG 001', 'ETA sample 001', 'A', '1', 1, 1, 0, 0, 1, 202, 1, 103, 104);
INSERT INTO FamilyBaseMaterial VALUES (1, 1, 1), (2, 1, 2), (3, 1, 3), (4, 2, 4);
-- TempKey 1: 24/40, TempKey 2: 50/80 (long-term / short-term).
INSERT INTO Temperature VALUES (1, 1, 1, 24, 40), (2, 1, 2, 50, 80), (3, 2, 1, 24, 40), (4, 2, 2, 50, 80);

-- Anchors: ETAG 020 columns (masonry, C12/15, C16/20; T1..T5 by TempKey), ETAG 001 method A (A*) and methods B/C (CB_*, BC*).
INSERT INTO Anchor (ID, FamilyID, Sort, D0, Dnom, Df, D, Dv, Hnom, Hef, H0, Hmin, Cmin, NutHeight, MRks, GammaMs, GammaMc, ShearGammaMs, ShearVrks, TensGammaMs, TensNrks, C1215GammaMc, C1620GammaMc, CcrN_C1215, CcrN_C1620, SminC1215, SminC1620, HminC1215, HminC1620, C1215T1, C1215T2, C1215T3, C1215T4, C1215T5, C1620T1, C1620T2, C1620T3, C1620T4, C1620T5, AGammanrks, AGammanrkp, AGammanrkc, AGammavrks, AGammavrkc, AGammavrkcp, AGammacrsp, ANrks, ANrkp, AK, AScrn, ACcrn, AScrsp, ACcrsp, Alf, AC3037, AC4050, AC5060, N0rksp, ACmag, ASmag, ASmin, ACmin, AVrks, CB_Ccr, CB_Scr, CB_Cmag, CB_Smag, BCSmin, BCCmin, BCHmin, BC_GammaMc, BC_F0Rk_C1215, BC_C1215_F0RkT1, BC_C1215_F0RkT2, BC_C1215_F0RkT3, BC_C1215_F0RkT4, BC_C1215_F0RkT5, BC_C1620_Smin, BC_C1620_Cmin, BC_C1620_Hmin, BC_C1620_GammaMc, BC_F0Rk_C1620, BC_C1620_F0RkT1, BC_C1620_F0RkT2, BC_C1620_F0RkT3, BC_C1620_F0RkT4, BC_C1620_F0RkT5) VALUES
  (1, 1, 1, 8, 8, 8.5, 6, 6, 50, 50, 60, 100, 100, 0, 10.2, 1.25, 1.8, 1.25, 4.5, 1.5, 8.8, 1.8, 1.8, 100, 100, 100, 100, 100, 100, 1.2, 0.9, NULL, NULL, NULL, 1.5, 1.2, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL),
  (2, 1, 2, 10, 10, 10.5, 7, 7, 70, 70, 80, 110, 100, 0, 17.6, 1.25, 1.8, 1.25, 6.9, 1.5, 14.2, 1.8, 1.8, 140, 140, 100, 100, 110, 110, 2, 1.5, NULL, NULL, NULL, 2.5, 2, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL),
  (3, 2, 1, 8, 8, 10, 8, 8, 58, 48, 63, 96, 48, 6.4, 30, 1.25, 1.5, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 1.5, 1.5, 1.5, 1.25, 1.5, 1.5, 1.5, 18.3, 9, 1, 144, 72, 192, 96, 48, 1.22, 1.41, 1.55, 9, 72, 144, 48, 48, 11, 72, 144, 100, 200, 100, 100, 100, 1.5, 2.4, 2.4, 1.8, NULL, NULL, NULL, 100, 100, 100, 1.5, 3, 3, 2.25, NULL, NULL, NULL),
  (4, 2, 2, 10, 10, 12, 10, 10, 70, 60, 75, 120, 60, 8, 60, 1.25, 1.5, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 1.5, 1.5, 1.5, 1.25, 1.5, 1.5, 1.5, 29, 16, 2, 180, 90, 240, 120, 60, 1.22, 1.41, 1.55, 16, 90, 180, 60, 60, 17.4, 90, 180, 100, 200, 100, 100, 100, 1.5, 4, 4, 3, NULL, NULL, NULL, 100, 100, 100, 1.5, 5, 5, 3.75, NULL, NULL, NULL);
INSERT INTO Assortment VALUES (1, 1, 'FP-8080', 'FP 8x80', 10, 0, 10), (2, 1, 'FP-8100', 'FP 8x100', 30, 10, 30), (3, 2, 'FP-10100', 'FP 10x100', 30, 10, 30), (4, 2, 'FP-10120', 'FP 10x120', 50, 30, 50),
  (5, 3, 'BA-0875', 'BA M8x75/10', 10, 0, 10), (6, 4, 'BA-1090', 'BA M10x90/15', 15, 0, 15);
INSERT INTO AnchorBaseMaterial VALUES
  (1, 1, 1, 100, 100, 100, 100, 250, 250, 100, 100, NULL, NULL), (2, 1, 2, 115, 100, 100, 100, 250, 250, 100, 100, NULL, NULL), (3, 1, 3, 115, 100, 100, 100, 250, 250, 100, 100, NULL, NULL),
  (4, 2, 1, 110, 100, 100, 100, 250, 250, 100, 100, NULL, NULL), (5, 2, 2, 115, 100, 100, 100, 250, 250, 100, 100, NULL, NULL), (6, 2, 3, 115, 100, 100, 100, 250, 250, 100, 100, NULL, NULL),
  (7, 3, 4, 30, 100, 200, 200, 200, 200, 200, 200, 200, 100), (8, 4, 4, 30, 150, 200, 200, 200, 200, 200, 200, 300, 150);
INSERT INTO AnchorBulk_Strenght VALUES
  (1, 1, 1, 'Mz 12', 1.5, 2.5, 1.5, 1.2, NULL, NULL, NULL), (2, 1, 2, 'HLz 12', 0.75, 2.5, 0.75, 0.6, NULL, NULL, NULL), (3, 1, 3, 'PP2', 0.6, 2.5, 0.6, 0.5, NULL, NULL, NULL),
  (4, 2, 1, 'Mz 12', 2, 2.5, 2, 1.5, NULL, NULL, NULL), (5, 2, 2, 'HLz 12', 0.9, 2.5, 0.9, 0.75, NULL, NULL, NULL), (6, 2, 3, 'PP2', 0.75, 2.5, 0.75, 0.6, NULL, NULL, NULL),
  (7, 3, 4, 'C45/55', 3, 1.5, 3, 2.5, NULL, NULL, NULL), (8, 4, 4, 'C45/55', 5, 1.5, 5, 4, NULL, NULL, NULL);
INSERT INTO helpfiles VALUES (11, 1400), (12, 1401), (13, 1402);
