-- Stand-in for the practice's EMR database (SQL Server) on PostgreSQL: what the library reads and writes.
CREATE TABLE fax_result (
    fax_result_id uuid PRIMARY KEY,
    enterprise_id text,
    practice_id text,
    user_id int,
    fax_id int,
    fax_status text,
    modified_by int,
    modify_timestamp timestamp,
    year_sent int,
    month_sent int,
    day_sent int,
    hour_sent int,
    minute_sent int,
    second_sent int,
    doc_id text,
    doc_type text,
    person_id uuid,
    enc_id uuid,
    failure_reason text,
    location_id uuid
);

CREATE TABLE area_code_rules (
    area_code text PRIMARY KEY,
    dial_prefix text,
    dial_area_code char(1)
);

CREATE TABLE todo_task (
    todo_id serial PRIMARY KEY,
    enterprise_id text,
    practice_id text,
    user_id int,
    task_priority text,
    task_date timestamp,
    task_subject text,
    task_desc text,
    created_by int,
    person_id uuid,
    enc_id uuid,
    doc_type text,
    doc_id text
);

-- SQL Server's EXEC ng_add_todo_task runs here as CALL ng_add_todo_task(...): adds one to-do.
CREATE PROCEDURE ng_add_todo_task(p_enterprise_id text, p_practice_id text, p_user_id int, p_task_priority text,
    p_task_date timestamp, p_task_subject text, p_task_desc text, p_created_by int, p_person_id uuid,
    p_enc_id uuid, p_doc_type text, p_doc_id text)
LANGUAGE sql AS $$
    INSERT INTO todo_task (enterprise_id, practice_id, user_id, task_priority, task_date, task_subject,
        task_desc, created_by, person_id, enc_id, doc_type, doc_id)
    VALUES (p_enterprise_id, p_practice_id, p_user_id, p_task_priority, p_task_date, p_task_subject,
        p_task_desc, p_created_by, p_person_id, p_enc_id, p_doc_type, p_doc_id);
$$;

-- SQL Server's sysobjects, as far as the trigger check reads it: the database's triggers, type 'TR'.
CREATE VIEW sysobjects AS SELECT tgname::text AS name, 'TR'::text AS type FROM pg_trigger WHERE NOT tgisinternal;

-- The sample fax and dialing rule of the README's example.
INSERT INTO fax_result (fax_result_id, enterprise_id, practice_id, user_id, fax_status, doc_id, doc_type, person_id, enc_id, location_id)
VALUES ('8c1e5a3d-0f27-4b9e-9d41-6a2b7c3e5f10', '00001', '0001', 1, 'Pending', 'c7d9e2f4-3a1b-4c5d-8e6f-7a8b9c0d1e2f', 'Letter',
    'b3f1a2c4-5d6e-4f70-8a91-b2c3d4e5f607', 'd4e5f6a7-b8c9-4d0e-9f1a-2b3c4d5e6f70', 'e5f6a7b8-c9d0-4e1f-8a2b-3c4d5e6f7081');
INSERT INTO area_code_rules (area_code, dial_prefix, dial_area_code) VALUES ('555', '9', '0');
