-- Sample ETICS anchor datafile (eticsdatafile.sqlite), read by ETICS.Data.Datafile.Load.
-- Language 1 is English, language 2 a second language; every family and size has a language 1 row.
-- File IDs: documents 101-106 (families) and 1-2 (help), pictures 201-203, 301-302, 401-403; DataPack packs a blank placeholder for each.
CREATE TABLE datafile (ID INTEGER PRIMARY KEY, UserID INTEGER, Name TEXT);
CREATE TABLE Family (ID INTEGER PRIMARY KEY, DatafileID INTEGER REFERENCES datafile(ID), Sort INTEGER,
  AssessmentNum TEXT, Type TEXT);
CREATE TABLE familyinformation (ID INTEGER PRIMARY KEY, familyID INTEGER REFERENCES Family(ID), languageID INTEGER,
  datafileID INTEGER, anchor TEXT, text TEXT, PdfID INTEGER, PdfApprovalID INTEGER);
CREATE TABLE AnchorSize (ID INTEGER PRIMARY KEY, FamilyID INTEGER REFERENCES Family(ID), DatafileID INTEGER,
  Sort INTEGER, use_ TEXT, imageID INTEGER, installationID INTEGER, C1215 INTEGER, C1620 INTEGER,
  useCategoryA INTEGER, useCategoryB INTEGER, useCategoryC INTEGER, useCategoryD INTEGER, useCategoryE INTEGER,
  d0 REAL, h1 REAL, hef REAL,
  h_C1215 REAL, DrillMode_C1215 TEXT, Smin_C1215 REAL, Cmin_C1215 REAL, Nrk_C1215 REAL, GammaM_C1215 REAL,
  ApprovedSpecial_C1215 INTEGER, HminTS_C1215 REAL, NrkTS_C1215 REAL, HefMin_C1215 REAL,
  h_C1620 REAL, DrillMode_C1620 TEXT, Smin_C1620 REAL, Cmin_C1620 REAL, Nrk_C1620 REAL, GammaM_C1620 REAL,
  ApprovedSpecial_C1620 INTEGER, HminTS_C1620 REAL, NrkTS_C1620 REAL, HefMin_C1620 REAL);
CREATE TABLE anchorsizeinformation (ID INTEGER PRIMARY KEY, anchorSizeID INTEGER REFERENCES AnchorSize(ID),
  languageID INTEGER, datafileID INTEGER, nameSize TEXT, text TEXT);
CREATE TABLE Assortment (ID INTEGER PRIMARY KEY, AnchorSizeID INTEGER REFERENCES AnchorSize(ID), DatafileID INTEGER,
  ArticleCode TEXT, La REAL, Lnp REAL);
CREATE TABLE BaseMaterial (ID INTEGER PRIMARY KEY, Name TEXT, Category TEXT, ImageID INTEGER);
CREATE TABLE Bulk_Strength (ID INTEGER PRIMARY KEY, BaseMaterialID INTEGER REFERENCES BaseMaterial(ID),
  CompStrFb REAL, BulkDensity REAL);
CREATE TABLE Anchor_BaseMaterial (ID INTEGER PRIMARY KEY, AnchorID INTEGER REFERENCES AnchorSize(ID),
  BaseMaterialID INTEGER REFERENCES BaseMaterial(ID), DatafileID INTEGER);
CREATE TABLE Anchor_BulkStrength (ID INTEGER PRIMARY KEY, AnchorID INTEGER REFERENCES AnchorSize(ID),
  Bulk_StrengthID INTEGER REFERENCES Bulk_Strength(ID), DatafileID INTEGER, h REAL, DrillMode TEXT,
  Smin REAL, Cmin REAL, Nrk REAL, GammaM REAL, ApprovedSpecial INTEGER, HminTS REAL, NrkTS REAL, HefMin REAL);
CREATE TABLE helpfiles (ID INTEGER PRIMARY KEY, wordID INTEGER);

INSERT INTO datafile VALUES (1, 1, 'ETICS sample datafile');

INSERT INTO Family VALUES (1, 1, 1, 'ETA-00/0001', 'Screwed-in');
INSERT INTO Family VALUES (2, 1, 2, 'ETA-00/0002', 'Hammered-in');
INSERT INTO familyinformation VALUES (1, 1, 1, 1, 'Screw anchor S', 'Screwed-in anchor for ETICS', 101, 102);
INSERT INTO familyinformation VALUES (2, 1, 2, 1, 'Tassello a vite S', 'Tassello avvitato per ETICS', 0, 103);
INSERT INTO familyinformation VALUES (3, 2, 1, 1, 'Nail anchor N', 'Hammered-in anchor for ETICS', 104, 105);
INSERT INTO familyinformation VALUES (4, 2, 2, 1, 'Tassello a chiodo N', '', 106, 0);

-- Size 1 also carries its concrete C12/15 load values in its own row.
INSERT INTO AnchorSize (ID, FamilyID, DatafileID, Sort, use_, imageID, installationID, C1215, C1620,
  useCategoryA, useCategoryB, useCategoryC, useCategoryD, useCategoryE, d0, h1, hef,
  h_C1215, DrillMode_C1215, Smin_C1215, Cmin_C1215, Nrk_C1215, GammaM_C1215, ApprovedSpecial_C1215, HminTS_C1215, NrkTS_C1215, HefMin_C1215)
  VALUES (1, 1, 1, 1, 'ETICS', 201, 301, 1, 0, 1, 1, 1, 0, 0, 8, 35, 25,
  100, 'Rotary', 100, 100, 0.9, 2.0, 1, 40, 0.6, 25);
INSERT INTO AnchorSize (ID, FamilyID, DatafileID, Sort, use_, imageID, installationID, C1215, C1620,
  useCategoryA, useCategoryB, useCategoryC, useCategoryD, useCategoryE, d0, h1, hef)
  VALUES (2, 1, 1, 2, 'ETICS', 202, 301, 0, 0, 1, 1, 0, 0, 0, 10, 45, 35);
INSERT INTO AnchorSize (ID, FamilyID, DatafileID, Sort, use_, imageID, installationID, C1215, C1620,
  useCategoryA, useCategoryB, useCategoryC, useCategoryD, useCategoryE, d0, h1, hef)
  VALUES (3, 2, 1, 1, 'ETICS', 203, 302, 0, 0, 1, 0, 1, 0, 0, 8, 35, 25);
INSERT INTO anchorsizeinformation VALUES (1, 1, 1, 1, 'S 8', 'Screw anchor 8 mm');
INSERT INTO anchorsizeinformation VALUES (2, 1, 2, 1, 'S 8', 'Tassello a vite 8 mm');
INSERT INTO anchorsizeinformation VALUES (3, 2, 1, 1, 'S 10', 'Screw anchor 10 mm');
INSERT INTO anchorsizeinformation VALUES (4, 2, 2, 1, '', 'Tassello a vite 10 mm');
INSERT INTO anchorsizeinformation VALUES (5, 3, 1, 1, 'N 8', 'Nail anchor 8 mm');
INSERT INTO anchorsizeinformation VALUES (6, 3, 2, 1, 'N 8', 'Tassello a chiodo 8 mm');

INSERT INTO Assortment VALUES (1, 1, 1, 'S8-115', 115, 90);
INSERT INTO Assortment VALUES (2, 1, 1, 'S8-135', 135, 110);
INSERT INTO Assortment VALUES (3, 2, 1, 'S10-155', 155, 120);
INSERT INTO Assortment VALUES (4, 3, 1, 'N8-095', 95, 70);
INSERT INTO Assortment VALUES (5, 3, 1, 'N8-115', 115, 90);

INSERT INTO BaseMaterial VALUES (1, 'Concrete', 'A', 401);
INSERT INTO BaseMaterial VALUES (2, 'Solid clay brick', 'B', 402);
INSERT INTO BaseMaterial VALUES (3, 'Hollow clay block', 'C', 403);
INSERT INTO Bulk_Strength VALUES (1, 1, 25, 24);
INSERT INTO Bulk_Strength VALUES (2, 2, 12, 18);
INSERT INTO Bulk_Strength VALUES (3, 2, 20, 18);
INSERT INTO Bulk_Strength VALUES (4, 3, 10, 9);

INSERT INTO Anchor_BaseMaterial VALUES (1, 1, 1, 1);
INSERT INTO Anchor_BaseMaterial VALUES (2, 1, 2, 1);
INSERT INTO Anchor_BaseMaterial VALUES (3, 1, 3, 1);
INSERT INTO Anchor_BaseMaterial VALUES (4, 2, 1, 1);
INSERT INTO Anchor_BaseMaterial VALUES (5, 2, 2, 1);
INSERT INTO Anchor_BaseMaterial VALUES (6, 3, 1, 1);
INSERT INTO Anchor_BaseMaterial VALUES (7, 3, 3, 1);

INSERT INTO Anchor_BulkStrength VALUES (1, 1, 1, 1, 100, 'Rotary', 100, 100, 1.2, 2.0, 1, 40, 0.75, 25);
INSERT INTO Anchor_BulkStrength VALUES (2, 1, 2, 1, 115, 'Hammer', 100, 100, 0.6, 2.0, 0, 0, 0, 0);
INSERT INTO Anchor_BulkStrength VALUES (3, 1, 3, 1, 115, 'Hammer', 100, 100, 0.9, 2.0, 0, 0, 0, 0);
INSERT INTO Anchor_BulkStrength VALUES (4, 1, 4, 1, 115, 'Rotary', 100, 100, 0.4, 2.0, 0, 0, 0, 0);
INSERT INTO Anchor_BulkStrength VALUES (5, 2, 1, 1, 100, 'Rotary+Hammer', 100, 100, 1.5, 2.0, 1, 50, 0.9, 35);
INSERT INTO Anchor_BulkStrength VALUES (6, 2, 3, 1, 115, 'Hammer', 100, 100, 1.2, 2.0, 0, 0, 0, 0);
INSERT INTO Anchor_BulkStrength VALUES (7, 3, 1, 1, 100, 'Hammer', 100, 100, 0.9, 2.0, 0, 0, 0, 0);
INSERT INTO Anchor_BulkStrength VALUES (8, 3, 4, 1, 115, 'Rotary', 100, 100, 0.3, 2.5, 0, 0, 0, 0);

INSERT INTO helpfiles VALUES (1, 1400);
INSERT INTO helpfiles VALUES (2, 1401);
