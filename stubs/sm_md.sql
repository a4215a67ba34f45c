-- Stand-in sm_md.mdb for the SQLite stand-in of the Jet provider (stubs/OleDb.cs): the three tables that
-- hf_save_danchuk reads, with a small sample of two school weeks (mdno 1 = 3월 1일).
create table basesmmd (baseno integer, abase text);
create table sm_md_haksa (mdno integer, ay text, bcolor text);
create table dan (sno integer primary key, mdno integer, md text, mdlong text(20), chasi text, y0 text,
  y1 text, y2 text, y3 text, y4 text, y5 text, y6 text);

-- abase '4': the first day (mdno) of the second semester, 9월 1일
insert into basesmmd values (185, '4');

-- bcolor '1' on class days; 3월 3일 is a closure day (휴업일)
insert into sm_md_haksa values (2, '3월 2일', '1'), (3, '3월 3일', '0'), (4, '3월 4일', '1'),
  (5, '3월 5일', '1'), (6, '3월 6일', '1'), (185, '9월 1일', '1'), (186, '9월 2일', '1'),
  (187, '9월 3일', '1'), (188, '9월 4일', '1');

insert into dan (sno, mdno, md, mdlong, chasi, y0, y1, y2, y3, y4, y5, y6) values
  (1, 2, '3.2', '3월 2일 월요일', '4', '1', '1', '0', '0', '0', '0', '0'),
  (2, 3, '3.3', '3월 3일 화요일', '4', '1', '1', '0', '0', '0', '0', '0'),
  (3, 4, '3.4', '3월 4일 수요일', '4', '1', '1', '0', '0', '0', '0', '0'),
  (4, 5, '3.5', '3월 5일 목요일', '4', '1', '1', '0', '0', '0', '0', '0'),
  (5, 6, '3.6', '3월 6일 금요일', '5', '1', '1', '0', '0', '0', '0', '0'),
  (6, 6, '3.6', '3월 6일 금요일', '6', '2', '0', '1', '0', '0', '0', '0'),
  (7, 186, '9.2', '9월 2일 수요일', '5', '135', '1', '0', '1', '0', '1', '0'),
  (8, 188, '9.4', '9월 4일 금요일', '6', '46', '0', '0', '0', '1', '0', '1');
