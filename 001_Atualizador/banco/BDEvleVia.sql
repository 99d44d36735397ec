-- Banco do Manager (PostgreSQL): só as tabelas e colunas que os DAOs do atualizador leem e gravam.
CREATE TABLE cidade (
    codigo_ibge integer PRIMARY KEY,
    nome varchar(100),
    uf char(2)
);

CREATE TABLE empresa (
    id integer PRIMARY KEY,
    cnpj varchar(14),
    razao_social varchar(150),
    nome_fantasia varchar(150),
    inscricao_estadual varchar(20),
    inscricao_municipal varchar(20),
    utiliza_desconto_iss boolean NOT NULL DEFAULT false,
    realiza_truncamento boolean NOT NULL DEFAULT false,
    diretorio_xml varchar(255),
    endereco varchar(150),
    numero varchar(10),
    complemento varchar(100),
    bairro varchar(100),
    telefone varchar(20),
    cep varchar(8),
    cidade_codigo_ibge integer REFERENCES cidade,
    numero_sessao integer NOT NULL DEFAULT 0,
    crt integer NOT NULL DEFAULT 1
);

CREATE TABLE equipamento (
    id integer PRIMARY KEY,
    marca varchar(50),
    modelo varchar(50)
);

CREATE TABLE serie_nota (
    id integer PRIMARY KEY,
    serie integer,
    numero integer
);

CREATE TABLE pdv (
    id integer PRIMARY KEY,
    equipamento_id integer REFERENCES equipamento,
    serie_nota_id integer REFERENCES serie_nota,
    data_hora_instalacao timestamp NOT NULL DEFAULT now(),
    identificacao_aplicativo varchar(50),
    ccf integer NOT NULL DEFAULT 0,
    cdc integer NOT NULL DEFAULT 0,
    cer integer NOT NULL DEFAULT 0,
    cfc integer NOT NULL DEFAULT 0,
    coo integer NOT NULL DEFAULT 0,
    cro integer NOT NULL DEFAULT 0,
    crz integer NOT NULL DEFAULT 0,
    gnf integer NOT NULL DEFAULT 0,
    grg integer NOT NULL DEFAULT 0,
    gt numeric(18,2) NOT NULL DEFAULT 0,
    licenca text
);

CREATE TABLE parametro (
    id integer PRIMARY KEY,
    valor text
);

CREATE TABLE venda (
    id serial PRIMARY KEY,
    versao_app varchar(20)
);
