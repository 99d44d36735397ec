/* Banco do QuadaTor (Firebird): os parâmetros (EN0600) e as imagens dos skins (EN0630). */
CREATE TABLE EN0600 (
    A0600_01 INTEGER NOT NULL PRIMARY KEY,
    A0600_02 BLOB SUB_TYPE 0
);

/* Cor, resolução e arquivo do skin, e a imagem JPEG. */
CREATE TABLE EN0630 (
    A0630_01 INTEGER NOT NULL,
    A0630_02 INTEGER NOT NULL,
    A0630_03 INTEGER NOT NULL,
    A0630_04 BLOB SUB_TYPE 0
);
COMMIT;
