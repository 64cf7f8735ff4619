-- Schema of an app's database (AppData.mdb), as the desktop tools read and write it.
-- Make one with: sqlite3 AppData.mdb < AppData.sql
-- Declared types give the values the tools get back: GUID -> Guid, BIT -> bool (store 1/0),
-- SINGLE -> float, DOUBLE -> double, INTEGER -> int, DATETIME -> DateTime ('yyyy-MM-dd HH:mm:ss'),
-- TEXT/MEMO -> string.

CREATE TABLE Models (
    ID GUID COLLATE NOCASE PRIMARY KEY,
    Name TEXT,
    Wavelengths TEXT,
    SpectraBinSizeNM SINGLE,
    TypeID INTEGER
);

CREATE TABLE PLSModels (
    ModelID GUID COLLATE NOCASE PRIMARY KEY,
    PrincipalComponents INTEGER,
    ModelBuildID GUID COLLATE NOCASE,
    RegressionCoefficients TEXT,
    Intercept DOUBLE,
    ZMUV BIT,
    MeanCentered BIT
);

CREATE TABLE ANNModels (
    ModelID GUID COLLATE NOCASE PRIMARY KEY,
    Decay DOUBLE,
    Neurons INTEGER,
    NeuronBiases TEXT,
    NeuronCoefficients TEXT,
    OutputBias TEXT,
    WavelengthNeurons TEXT
);

CREATE TABLE ModelData (
    ID GUID COLLATE NOCASE PRIMARY KEY,
    ModelID GUID COLLATE NOCASE,
    SourceDataID GUID COLLATE NOCASE,
    Created DATETIME,
    SpecimenID INTEGER,
    DeviceID TEXT,
    Lots TEXT,
    Tags TEXT,
    ReferenceValue DOUBLE,
    Prediction DOUBLE,
    Train BIT,
    Test BIT,
    GraphColor TEXT,
    Spectra TEXT,
    SourceData TEXT,
    SpectraBuildTimestamp DATETIME
);

CREATE TABLE ModelPerformance (
    ID GUID COLLATE NOCASE PRIMARY KEY,
    ModelBuildID GUID COLLATE NOCASE,
    DateCreated DATETIME,
    ModelID GUID COLLATE NOCASE
);
