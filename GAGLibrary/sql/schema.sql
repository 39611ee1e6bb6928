-- GAGLibrary's database on PostgreSQL 15 (through the Oracle client replacement in stubs/Devart.Data.Oracle):
-- the tables and columns the library reads and writes, its two sequences, and dual.
CREATE SEQUENCE gag_id_provider;
CREATE SEQUENCE gag_id_activity_provider;

CREATE VIEW dual AS SELECT 'X'::varchar(1) AS dummy;

-- name is the database role of the user
CREATE TABLE gag_user (
	id integer PRIMARY KEY,
	name text
);

CREATE TABLE gag_user_info (
	id integer PRIMARY KEY,
	first_name text,
	last_name text,
	department text,
	is_system_user integer
);

CREATE TABLE gag_application (
	id integer PRIMARY KEY,
	name text,
	description text,
	icon bytea,
	enter_point text,
	path text,
	guid text
);

CREATE TABLE gag_release (
	id integer PRIMARY KEY,
	id_application integer,
	major integer,
	minor integer,
	build integer,
	revision integer,
	db_version_required integer,
	db_model_required text,
	release_pack bytea
);

-- id_application is null for a functionality that runs nothing
CREATE TABLE gag_functionality (
	id integer PRIMARY KEY,
	id_application integer,
	name text,
	description text,
	db_model text
);

CREATE TABLE gag_db_context (
	id integer PRIMARY KEY,
	name text,
	schema text,
	table_prefix text,
	db_model text,
	db_version integer,
	db_role_name text
);

CREATE TABLE gag_user_context_functionality (
	id integer PRIMARY KEY,
	id_user integer,
	id_db_context integer,
	id_functionality integer
);

CREATE TABLE gag_news_group (
	id integer PRIMARY KEY,
	id_user integer,
	name text,
	description text
);

CREATE TABLE gag_news (
	id integer PRIMARY KEY,
	id_user integer,
	id_news_group integer,
	time_stamp timestamp,
	subject text,
	message text
);

CREATE TABLE gag_error_group (
	id integer PRIMARY KEY,
	id_user integer,
	name text,
	description text
);

CREATE TABLE gag_error (
	id integer PRIMARY KEY,
	id_user integer,
	id_error_group integer,
	time_stamp timestamp,
	subject text,
	message text,
	app_name text,
	is_fixed boolean
);

CREATE TABLE gag_platform_info (
	id integer PRIMARY KEY,
	time_stamp timestamp,
	machine_name text,
	processor_count integer,
	os_version text,
	os_user_name text,
	db_user_name text,
	dot_net_version text,
	process_platform text,
	assembly_name text,
	assembly_version text,
	culture_name text,
	decimal_separator text
);

CREATE TABLE gag_activity_info (
	id integer PRIMARY KEY,
	time_stamp timestamp,
	assembly_name text,
	db_user_name text,
	db_context_name text
);
