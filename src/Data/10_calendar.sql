-- 农历与节气历数据, 年份 1901-2100。
-- LC_T_RL_NongLi.shuju: 十六进制; 低 4 位为闰月月份(0 无闰), 第 4 位为闰月大(30 天), 第 17-M 位为 M 月大。
-- LC_T_RL_RunNian: 有闰月的农历年。
-- LC_T_RL_JieQiLi.shuju: 12 个 36 进制数字, 第 M 个为节气历 M 月的天数; 1 月为寅月, 各月从交节当天(北京时间)起算。

CREATE TABLE LC_T_RL_NongLi(nian INT, shuju TEXT);
INSERT INTO LC_T_RL_NongLi VALUES
(1901,'95c0'),(1902,'14ae0'),(1903,'a9a5'),(1904,'1a4c0'),(1905,'1b2a0'),(1906,'cab4'),(1907,'ad40'),(1908,'135a0'),(1909,'aba2'),(1910,'95c0'),
(1911,'14b66'),(1912,'149a0'),(1913,'1a4a0'),(1914,'1a4b5'),(1915,'16a80'),(1916,'1ad40'),(1917,'15b42'),(1918,'12b60'),(1919,'92f7'),(1920,'92e0'),
(1921,'14960'),(1922,'16965'),(1923,'d4a0'),(1924,'da80'),(1925,'156b4'),(1926,'56c0'),(1927,'12ae0'),(1928,'a5e2'),(1929,'92e0'),(1930,'cac6'),
(1931,'1a940'),(1932,'1d4a0'),(1933,'d535'),(1934,'b5a0'),(1935,'56c0'),(1936,'10dd3'),(1937,'125c0'),(1938,'191b7'),(1939,'192a0'),(1940,'1a940'),
(1941,'1b156'),(1942,'16aa0'),(1943,'ad40'),(1944,'14b74'),(1945,'4ba0'),(1946,'125a0'),(1947,'1a562'),(1948,'152a0'),(1949,'16aa7'),(1950,'d940'),
(1951,'16aa0'),(1952,'a6b5'),(1953,'9b40'),(1954,'14b60'),(1955,'8af3'),(1956,'a560'),(1957,'15348'),(1958,'1d2a0'),(1959,'d540'),(1960,'15d46'),
(1961,'156a0'),(1962,'96c0'),(1963,'155c4'),(1964,'14ae0'),(1965,'a4c0'),(1966,'1e4c3'),(1967,'1b2a0'),(1968,'b6a7'),(1969,'ad40'),(1970,'12da0'),
(1971,'9ba5'),(1972,'95a0'),(1973,'149a0'),(1974,'1a9a4'),(1975,'1a4a0'),(1976,'1aaa8'),(1977,'16a80'),(1978,'16d40'),(1979,'12b56'),(1980,'12b60'),
(1981,'9360'),(1982,'152e4'),(1983,'14960'),(1984,'164ea'),(1985,'d4a0'),(1986,'da80'),(1987,'15e86'),(1988,'156c0'),(1989,'12ae0'),(1990,'95e5'),
(1991,'92e0'),(1992,'c960'),(1993,'e943'),(1994,'1d4a0'),(1995,'d6a8'),(1996,'b580'),(1997,'156c0'),(1998,'12da5'),(1999,'125c0'),(2000,'192c0'),
(2001,'1b2a4'),(2002,'1a940'),(2003,'1b4a0'),(2004,'eaa2'),(2005,'ad40'),(2006,'15767'),(2007,'4ba0'),(2008,'125a0'),(2009,'19565'),(2010,'152a0'),
(2011,'16940'),(2012,'17544'),(2013,'15aa0'),(2014,'aba9'),(2015,'9740'),(2016,'14b60'),(2017,'a2f6'),(2018,'a560'),(2019,'15260'),(2020,'f2a4'),
(2021,'d540'),(2022,'15aa0'),(2023,'b6a2'),(2024,'96c0'),(2025,'14dc6'),(2026,'149c0'),(2027,'1a4c0'),(2028,'1d4c5'),(2029,'1aa60'),(2030,'b540'),
(2031,'ed43'),(2032,'12da0'),(2033,'95eb'),(2034,'95a0'),(2035,'149a0'),(2036,'1a176'),(2037,'1a4a0'),(2038,'1aa40'),(2039,'1ba85'),(2040,'16b40'),
(2041,'ada0'),(2042,'ab62'),(2043,'9360'),(2044,'14ae7'),(2045,'14960'),(2046,'154a0'),(2047,'164b5'),(2048,'da40'),(2049,'15b40'),(2050,'96d3'),
(2051,'126e0'),(2052,'93e8'),(2053,'92e0'),(2054,'c960'),(2055,'d156'),(2056,'1d4a0'),(2057,'d640'),(2058,'14d94'),(2059,'155c0'),(2060,'125c0'),
(2061,'1a5c3'),(2062,'192c0'),(2063,'1aaa7'),(2064,'1a940'),(2065,'1b4a0'),(2066,'baa5'),(2067,'ad40'),(2068,'14da0'),(2069,'aba4'),(2070,'a5a0'),
(2071,'15368'),(2072,'152a0'),(2073,'16940'),(2074,'16d46'),(2075,'15aa0'),(2076,'ab40'),(2077,'15744'),(2078,'14b60'),(2079,'a560'),(2080,'164e3'),
(2081,'d260'),(2082,'e667'),(2083,'d540'),(2084,'15aa0'),(2085,'96b5'),(2086,'96c0'),(2087,'14ae0'),(2088,'a9c4'),(2089,'1a2c0'),(2090,'1d2c8'),
(2091,'1aa40'),(2092,'1b540'),(2093,'d556'),(2094,'ada0'),(2095,'95c0'),(2096,'153a4'),(2097,'145a0'),(2098,'1a2a0'),(2099,'1e4a2'),(2100,'1aa40');

CREATE TABLE LC_T_RL_RunNian(nian INT);
INSERT INTO LC_T_RL_RunNian VALUES
(1903),(1906),(1909),(1911),(1914),(1917),(1919),(1922),(1925),(1928),(1930),(1933),(1936),(1938),(1941),(1944),
(1947),(1949),(1952),(1955),(1957),(1960),(1963),(1966),(1968),(1971),(1974),(1976),(1979),(1982),(1984),(1987),
(1990),(1993),(1995),(1998),(2001),(2004),(2006),(2009),(2012),(2014),(2017),(2020),(2023),(2025),(2028),(2031),
(2033),(2036),(2039),(2042),(2044),(2047),(2050),(2052),(2055),(2058),(2061),(2063),(2066),(2069),(2071),(2074),
(2077),(2080),(2082),(2085),(2088),(2090),(2093),(2096),(2099);

CREATE TABLE LC_T_RL_JieQiLi(nian INT, shuju TEXT);
INSERT INTO LC_T_RL_JieQiLi VALUES
(1901,'uuvvwvvvuutu'),(1902,'tvuwvvvvuutu'),(1903,'uuvvvwvuuuut'),(1904,'uuvvvwvvutut'),(1905,'uuvvwvvvuutu'),(1906,'tvuvwvvvuutu'),
(1907,'uuvvvwvuuuut'),(1908,'uuvvvwvvutut'),(1909,'uuvvwvvvuutu'),(1910,'tvuvwvvvuutu'),(1911,'uuvvvwvuuuut'),(1912,'uuvvvwvvutut'),
(1913,'uuvvwvvvuutt'),(1914,'uuvvwvvvuutu'),(1915,'tvuwvvwuuutu'),(1916,'uuvvvwvuvtut'),(1917,'uuvvwvvvuutt'),(1918,'uuvvwvvvuutu'),
(1919,'tvuwvvwuuutu'),(1920,'uuvvvwvuvtut'),(1921,'uuvvwvvvutut'),(1922,'uuvvwvvvuutu'),(1923,'tvuwvvwuuutu'),(1924,'uuvvvwvuvtut'),
(1925,'uuvvwvvvutut'),(1926,'uuvvwvvvuutu'),(1927,'tvuwvvwuuutu'),(1928,'uuvvvwvuuuut'),(1929,'uuvvvwvvutut'),(1930,'uuvvwvvvuutu'),
(1931,'tvuwvvvvuutu'),(1932,'uuvvvwvuuuut'),(1933,'uuvvvwvvutut'),(1934,'uuvvwvvvuutu'),(1935,'tvuvwvvvuutu'),(1936,'uuvvvwvuuuut'),
(1937,'uuvvvwvvutut'),(1938,'uuvvwvvvuutu'),(1939,'tvuvwvvvuutu'),(1940,'uuvvvwvuuuut'),(1941,'uuvvvwvvutut'),(1942,'uuvvwvvvuutu'),
(1943,'tvuvwvvvuutu'),(1944,'uuuwvwvuuuut'),(1945,'uuvvvwvuvtut'),(1946,'uuvvwvvvuutt'),(1947,'uuvvwvvvuutu'),(1948,'tvuwvvwuuutu'),
(1949,'uuvvvwvuvtut'),(1950,'uuvvwvvvuutt'),(1951,'uuvvwvvvuutu'),(1952,'tvuwvvwuuutu'),(1953,'uuvvvwvuvtut'),(1954,'uuvvwvvvutut'),
(1955,'uuvvwvvvuutu'),(1956,'tvuwvvwuuutu'),(1957,'uuvvvwvuvtut'),(1958,'uuvvvwvvutut'),(1959,'uuvvwvvvuutu'),(1960,'tvuwvvvvuutu'),
(1961,'uuvvvwvuuuut'),(1962,'uuvvvwvvutut'),(1963,'uuvvwvvvuutu'),(1964,'tvuwvvvvuutu'),(1965,'uuvvvwvuuuut'),(1966,'uuvvvwvvutut'),
(1967,'uuvvwvvvuutu'),(1968,'tvuvwvvvuutu'),(1969,'uuvvvwvuuuut'),(1970,'uuvvvwvvutut'),(1971,'uuvvwvvvuutu'),(1972,'tvuvwvvvuutu'),
(1973,'uuuwvwvuuuut'),(1974,'uuvvvwvvutut'),(1975,'uuvvwvvvuutu'),(1976,'tuvvwvvvuutu'),(1977,'uuuwvvwuuuut'),(1978,'uuvvvwvuvtut'),
(1979,'uuvvwvvvuutu'),(1980,'tuvvwvvvuutu'),(1981,'uuuwvvwuuuut'),(1982,'uuvvvwvuvtut'),(1983,'uuvvwvvvuutt'),(1984,'uuvvwvvvuutu'),
(1985,'tvuwvvwuuutu'),(1986,'uuvvvwvuvtut'),(1987,'uuvvvwvvutut'),(1988,'uuvvwvvvuutu'),(1989,'tvuwvvvvuutu'),(1990,'uuvvvwvuvtut'),
(1991,'uuvvvwvvutut'),(1992,'uuvvwvvvuutu'),(1993,'tvuwvvvvuutu'),(1994,'uuvvvwvuuuut'),(1995,'uuvvvwvvutut'),(1996,'uuvvwvvvuutu'),
(1997,'tvuvwvvvuutu'),(1998,'uuvvvwvuuuut'),(1999,'uuvvvwvvutut'),(2000,'uuvvwvvvuutu'),(2001,'tvuvwvvvuutu'),(2002,'uuvvvwvuuuut'),
(2003,'uuvvvwvvutut'),(2004,'uuvvwvvvuutu'),(2005,'tvuvwvvvuutu'),(2006,'uuuwvvwuuuut'),(2007,'uuvvvwvvutut'),(2008,'uuvvwvvvuutu'),
(2009,'tuvvwvvvuutu'),(2010,'uuuwvvwuuuut'),(2011,'uuvvvwvuvtut'),(2012,'uuvvwvvvuutu'),(2013,'tuvvwvvvuutu'),(2014,'uuuwvvwuuuut'),
(2015,'uuvvvwvuvtut'),(2016,'uuvvwvvvuutt'),(2017,'uuvvwvvvuutu'),(2018,'tvuwvvwuuutu'),(2019,'uuvvvwvuvtut'),(2020,'uuvvvwvvuutt'),
(2021,'uuvvwvvvuutu'),(2022,'tvuwvvvvuutu'),(2023,'uuvvvwvuvtut'),(2024,'uuvvvwvvutut'),(2025,'uuvvwvvvuutu'),(2026,'tvuvwvvvuutu'),
(2027,'uuvvvwvuuuut'),(2028,'uuvvvwvvutut'),(2029,'uuvvwvvvuutu'),(2030,'tvuvwvvvuutu'),(2031,'uuvvvwvuuuut'),(2032,'uuvvvwvvutut'),
(2033,'uuvvwvvvuutu'),(2034,'tvuvwvvvuutu'),(2035,'uuuwvvwuuuut'),(2036,'uuvvvwvvutut'),(2037,'uuvvwvvvuutu'),(2038,'tvuvwvvvuutu'),
(2039,'uuuwvvwuuuut'),(2040,'uuvvvwvvutut'),(2041,'uuvvwvvvuutu'),(2042,'tuvvwvvvuutu'),(2043,'uuuwvvwuuuut'),(2044,'uuvvvwvuvtut'),
(2045,'uuvvwvvvuutu'),(2046,'tuvvwvvvuutu'),(2047,'uuuwvvwuuuut'),(2048,'uuvvvwvuvtut'),(2049,'uuvvvwvvuutt'),(2050,'uuvvwvvvuutu'),
(2051,'tvuwvvvvuutu'),(2052,'uuvvvwvuvtut'),(2053,'uuvvvwvvuutt'),(2054,'uuvvwvvvuutu'),(2055,'tvuvwvvvuutu'),(2056,'uuvvvwvuvtut'),
(2057,'uuvvvwvvutut'),(2058,'uuvvwvvvuutu'),(2059,'tvuvwvvvuutu'),(2060,'uuvvvwvuuuut'),(2061,'uuvvvwvvutut'),(2062,'uuvvwvvvuutu'),
(2063,'tvuvwvvvuutu'),(2064,'uuvvvwvuuuut'),(2065,'uuvvvwvvutut'),(2066,'uuvvwvvvuutu'),(2067,'tvuvwvvvuutu'),(2068,'uuuwvvwuuuut'),
(2069,'uuvvvwvvutut'),(2070,'uuvvwvvvuutu'),(2071,'tvuvwvvvuutu'),(2072,'uuuwvvwuuuut'),(2073,'uuvvvwvuvtut'),(2074,'uuvvwvvvuutu'),
(2075,'tuvvwvvvuutu'),(2076,'uuuwvvwuuuut'),(2077,'uuvvvwvuvtut'),(2078,'uuvvvwvvuutu'),(2079,'tuvvwvvvuutu'),(2080,'uuuwvvwuuuut'),
(2081,'uuvvvwvuvtut'),(2082,'uuvvvwvvuutt'),(2083,'uuvvwvvvuutu'),(2084,'tvuwvvvvuutu'),(2085,'uuvvvwvuvtut'),(2086,'uuvvvwvvuutt'),
(2087,'uuvvwvvvuutu'),(2088,'tvuvwvvvuutu'),(2089,'uuvvvwvuvtut'),(2090,'uuvvvwvvutut'),(2091,'uuvvwvvvuutu'),(2092,'tvuvwvvvuutu'),
(2093,'uuvvvwvuuuut'),(2094,'uuvvvwvvutut'),(2095,'uuvvwvvvuutu'),(2096,'tvuvwvvvuutu'),(2097,'uuvvvvwuuuut'),(2098,'uuvvvwvvutut'),
(2099,'uuvvwvvvuutu'),(2100,'tvuvwvvvuutu');
