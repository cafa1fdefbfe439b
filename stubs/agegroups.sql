-- Stand-in for the tournament set-up program, which writes the age groups (dbnum, numgroups and
-- name in columns 1 to 3). Apply it to a new or existing database, then open that file in the
-- program, which adds every other table and column:
--   sqlite3 /tmp/club.s3db < stubs/agegroups.sql
CREATE TABLE IF NOT EXISTS agegroups(ID INTEGER PRIMARY KEY AUTOINCREMENT, dbnum INTEGER DEFAULT 0, numgroups INTEGER DEFAULT 0, name VARCHAR(200));
INSERT INTO agegroups(dbnum, numgroups, name) VALUES (0, 2, 'Under 9'), (1, 4, 'Under 11'), (2, 1, 'Under 13');
