-- WebAdmin database of the Net.Net login page: the tables and the stored procedures (as functions) the site calls.
-- Re-runnable: seed tables are dropped and filled again; captured MAC addresses are kept.
DROP TABLE IF EXISTS broker_exchange, notice_acceptance, notice, password_settings, product_type_mapping CASCADE;

CREATE TABLE broker_exchange (exchange_id integer PRIMARY KEY, exchange_name text NOT NULL, member_id text NOT NULL, registration_no text NOT NULL);
INSERT INTO broker_exchange VALUES
    (1, 'NSE', '12345', 'INB230123456'),
    (2, 'BSE', '0456', 'INB010123456'),
    (3, 'NSE CDS', '12345', 'INE230123456'),
    (4, 'MCX', '28765', 'MCX/TCM/CORP/0456');

CREATE OR REPLACE FUNCTION stp_GetBrokerInfo()
RETURNS TABLE (exchange_id integer, exchange_name text, member_id text, registration_no text) LANGUAGE sql AS $$
    SELECT b.exchange_id, b.exchange_name, b.member_id, b.registration_no FROM broker_exchange b ORDER BY b.exchange_id;
$$;

CREATE TABLE IF NOT EXISTS user_mac_address (user_id text NOT NULL, group_id text NOT NULL, mac_address text NOT NULL, captured_at timestamp NOT NULL);

CREATE OR REPLACE FUNCTION stp_InsertMacAddress(p_user_id text, p_group_id text, p_mac_address text)
RETURNS void LANGUAGE sql AS $$
    INSERT INTO user_mac_address VALUES (p_user_id, p_group_id, p_mac_address, now());
$$;

CREATE TABLE notice (notice_id integer PRIMARY KEY, notice_name text NOT NULL);
INSERT INTO notice VALUES (1, 'Addendum to the Rights and Obligations of Stock Brokers and Clients');

CREATE TABLE notice_acceptance (user_id text, group_id text, notice_id integer REFERENCES notice, accepted_at timestamp NOT NULL DEFAULT now(), PRIMARY KEY (user_id, group_id, notice_id));
INSERT INTO notice_acceptance (user_id, group_id, notice_id)
    SELECT u, 'NN01', 1 FROM unnest(ARRAY['USER1', 'USER2', 'USER3', 'MAC1', 'PHONE1', 'FORCE1', 'LOCK1', 'EXPIRED1', 'INACTIVE1', 'SSO1', 'TOKEN1', 'TOKEN2', 'PTN1', 'CIPHER1', 'CIPHER2']) u;

-- The notices (p_notice_id, or all for -1) the user has not accepted: always one row, '' when none.
CREATE OR REPLACE FUNCTION stp_GetAcceptedNoticeStatus(p_user_id text, p_group_id text, p_notice_id integer)
RETURNS TABLE ("Notice List" text, "Notice ID List" text) LANGUAGE sql AS $$
    SELECT coalesce(string_agg(n.notice_name, ',' ORDER BY n.notice_id), ''), coalesce(string_agg(n.notice_id::text, ',' ORDER BY n.notice_id), '')
    FROM notice n
    WHERE (p_notice_id = -1 OR n.notice_id = p_notice_id)
        AND NOT EXISTS (SELECT 1 FROM notice_acceptance a WHERE a.notice_id = n.notice_id AND a.user_id = upper(p_user_id) AND a.group_id = upper(p_group_id));
$$;

CREATE TABLE password_settings (user_id text, group_id text, PRIMARY KEY (user_id, group_id));
INSERT INTO password_settings
    SELECT u, 'NN01' FROM unnest(ARRAY['USER1', 'USER2', 'USER3', 'MAC1', 'PHONE1', 'FORCE1', 'LOCK1', 'EXPIRED1', 'INACTIVE1', 'SSO1', 'TOKEN1', 'TOKEN2', 'PTN1', 'CIPHER1', 'CIPHER2', 'NOTICE1']) u;

CREATE OR REPLACE FUNCTION stp_CheckPasswordSettings(p_user_id text, p_group_id text, OUT settings_saved boolean) LANGUAGE sql AS $$
    SELECT EXISTS (SELECT 1 FROM password_settings s WHERE s.user_id = upper(p_user_id) AND s.group_id = upper(p_group_id));
$$;

CREATE TABLE product_type_mapping (old_name text PRIMARY KEY, new_name text NOT NULL);
INSERT INTO product_type_mapping VALUES ('MIS', 'INTRADAY'), ('CNC', 'DELIVERY'), ('NRML', 'CARRYFORWARD');

CREATE OR REPLACE FUNCTION stp_GetOldNewProductTypeMapping()
RETURNS TABLE (old_name text, new_name text) LANGUAGE sql AS $$
    SELECT m.old_name, m.new_name FROM product_type_mapping m ORDER BY m.old_name;
$$;
