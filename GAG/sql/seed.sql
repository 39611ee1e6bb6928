-- Seed of the program's start (scripts/start.sh): the GAG database context, the news manager
-- functionality 278 given to gag_admin (gag_other has none), and two news groups.
-- Users gag_admin and gag_other come from scripts/db.sh; the application with its release is
-- registered by the GAGLibrary example.
INSERT INTO gag_db_context (id, name, schema, table_prefix, db_model, db_version)
	SELECT nextval('gag_id_provider'), 'GAG', 'public', 'gag_', 'GAG', 1
	WHERE NOT EXISTS (SELECT 1 FROM gag_db_context WHERE db_model = 'GAG');
INSERT INTO gag_functionality (id, id_application, name, description, db_model)
	SELECT 278, NULL, 'Správa novinek', 'Zápis a úprava novinek', 'GAG'
	WHERE NOT EXISTS (SELECT 1 FROM gag_functionality WHERE id = 278);
INSERT INTO gag_user_context_functionality (id, id_user, id_db_context, id_functionality)
	SELECT nextval('gag_id_provider'), u.id, c.id, 278
	FROM gag_user u, gag_db_context c
	WHERE u.name = 'gag_admin' AND c.db_model = 'GAG'
	AND NOT EXISTS (SELECT 1 FROM gag_user_context_functionality WHERE id_user = u.id AND id_functionality = 278);
INSERT INTO gag_news_group (id, id_user, name, description)
	SELECT nextval('gag_id_provider'), u.id, g.name, g.description
	FROM gag_user u, (VALUES ('Provoz', 'Odstávky a provozní informace'), ('Aplikace', 'Nové verze aplikací')) AS g (name, description)
	WHERE u.name = 'gag_admin' AND NOT EXISTS (SELECT 1 FROM gag_news_group WHERE name = g.name);
-- every application registered in the GAG context may be run by both users
INSERT INTO gag_user_context_functionality (id, id_user, id_db_context, id_functionality)
	SELECT nextval('gag_id_provider'), u.id, c.id, f.id
	FROM gag_user u, gag_db_context c, gag_functionality f
	WHERE u.name IN ('gag_admin', 'gag_other') AND c.db_model = 'GAG' AND f.db_model = 'GAG' AND f.id_application IS NOT NULL
	AND NOT EXISTS (SELECT 1 FROM gag_user_context_functionality WHERE id_user = u.id AND id_functionality = f.id);
