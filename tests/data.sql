INSERT INTO ATTRIBUTE VALUES (1, 'Jméno', 'Forename', 'STRING'), (2, 'Příjmení', 'Surname', 'STRING'), (3, 'RČ', 'RC', 'STRING'),
	(4, 'IČ', 'IC', 'STRING'), (5, 'Datum narození', 'BirthDate', 'DATE'), (6, 'Siebel', 'SubjectIdentifier.SIEBEL', 'STRING');
INSERT INTO SUBJECT VALUES
	(1, 'Novák Jan', NULL, 'L1', NULL, '2026-12-01', 'Dlouhá', '12', 'Praha', '11000', 'CZ'),
	(2, 'Nováková Eva', 'LOCAL_FO', 'L2', NULL, '2026-11-01', NULL, NULL, NULL, NULL, NULL),
	(3, 'Alfa s.r.o.', NULL, 'L3', 5, '2026-11-01', NULL, NULL, NULL, NULL, NULL),
	(4, 'Beta a.s.', NULL, NULL, 5, NULL, NULL, NULL, NULL, NULL, NULL),
	(5, 'Gama a.s.', NULL, 'L5', 6, NULL, NULL, NULL, NULL, NULL, NULL),
	(6, 'Delta a.s.', NULL, 'L6', NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO SUBJECT_ATTRIBUTE VALUES (1, 1, 1, NULL, NULL, 'Jan'), (2, 1, 2, NULL, NULL, 'Novák'), (3, 1, 3, '2000-01-01', NULL, '8001010001'),
	(4, 2, 1, NULL, NULL, 'Eva'), (5, 2, 2, NULL, NULL, 'Nováková'), (6, 2, 3, NULL, NULL, '8501010002'), (7, 2, 6, NULL, NULL, 'S-2'),
	(8, 3, 4, NULL, NULL, '00012345'), (9, 1, 5, NULL, NULL, '01.01.1980'), (10, 2, 5, NULL, NULL, '02.02.1985');
INSERT INTO SUBJECT_RELATION VALUES (3, 2, 'OWNER'), (3, 1, 'MANAGER');
