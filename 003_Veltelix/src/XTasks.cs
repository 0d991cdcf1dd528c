/*
 * Builds and keeps a list of translated task titles. The first read of Title creates a JSONArray
 * and passes it to Language.AddRange together with a comma-separated list of keys. Later reads on
 * the same instance return that same array, so any change a caller makes to it is seen by every
 * later reader. The array is not rebuilt, even if Language.listId changes afterwards.
 */
using SimpleJson;

public class XTasks
{
	/// <summary>
	/// Stays null until Title is first read, and after that holds the shared array for this
	/// instance.
	/// </summary>
	private JSONArray _Title;

	public JSONArray Title
	{
		get
		{
			// A non-null field means the list was already built, so no second call to
			// Language.AddRange is made.
			if (_Title != null)
			{
				return _Title;
			}
			// The field is assigned before it is filled. If Language.AddRange throws, later reads
			// therefore return this array as it stands instead of building it again.
			_Title = new JSONArray();
			// The keys run in ascending order from id1307 to id1685 in one string. Adding or
			// removing a title means editing this string, and keeping that order keeps the order
			// of the keys as passed.
			Language.AddRange(_Title, "id1307,id1308,id1309,id1310,id1311,id1312,id1313,id1314,id1315,id1316,id1317,id1318,id1319,id1320,id1321,id1322,id1323,id1324,id1325,id1326,id1327,id1328,id1329,id1330,id1331,id1332,id1333,id1334,id1335,id1336,id1337,id1338,id1339,id1340,id1341,id1342,id1343,id1344,id1345,id1346,id1347,id1348,id1349,id1350,id1351,id1352,id1353,id1354,id1355,id1356,id1357,id1358,id1359,id1360,id1361,id1362,id1363,id1364,id1365,id1366,id1367,id1368,id1369,id1370,id1371,id1372,id1373,id1374,id1375,id1376,id1377,id1378,id1379,id1380,id1381,id1382,id1383,id1384,id1385,id1386,id1387,id1388,id1389,id1390,id1391,id1392,id1393,id1394,id1395,id1396,id1397,id1398,id1399,id1400,id1401,id1402,id1403,id1404,id1405,id1406,id1407,id1408,id1409,id1410,id1411,id1412,id1413,id1414,id1415,id1416,id1417,id1418,id1419,id1420,id1421,id1422,id1423,id1424,id1425,id1426,id1427,id1428,id1429,id1430,id1431,id1432,id1433,id1434,id1435,id1436,id1437,id1438,id1439,id1440,id1441,id1442,id1443,id1444,id1445,id1446,id1447,id1448,id1449,id1450,id1451,id1452,id1453,id1454,id1455,id1456,id1457,id1458,id1459,id1460,id1461,id1462,id1463,id1464,id1465,id1466,id1467,id1468,id1469,id1470,id1471,id1472,id1473,id1474,id1475,id1476,id1477,id1478,id1479,id1480,id1481,id1482,id1483,id1484,id1485,id1486,id1487,id1488,id1489,id1490,id1491,id1492,id1493,id1494,id1495,id1496,id1497,id1498,id1499,id1500,id1501,id1502,id1503,id1504,id1505,id1506,id1507,id1508,id1509,id1510,id1511,id1512,id1513,id1514,id1515,id1516,id1517,id1518,id1519,id1520,id1521,id1522,id1523,id1524,id1525,id1526,id1527,id1528,id1529,id1530,id1531,id1532,id1533,id1534,id1535,id1536,id1537,id1538,id1539,id1540,id1541,id1542,id1543,id1544,id1545,id1546,id1547,id1548,id1549,id1550,id1551,id1552,id1553,id1554,id1555,id1556,id1557,id1558,id1559,id1560,id1561,id1562,id1563,id1564,id1565,id1566,id1567,id1568,id1569,id1570,id1571,id1572,id1573,id1574,id1575,id1576,id1577,id1578,id1579,id1580,id1581,id1582,id1583,id1584,id1585,id1586,id1587,id1588,id1589,id1590,id1591,id1592,id1593,id1594,id1595,id1596,id1597,id1598,id1599,id1600,id1601,id1602,id1603,id1604,id1605,id1606,id1607,id1608,id1609,id1610,id1611,id1612,id1613,id1614,id1615,id1616,id1617,id1618,id1619,id1620,id1621,id1622,id1623,id1624,id1625,id1626,id1627,id1628,id1629,id1630,id1631,id1632,id1633,id1634,id1635,id1636,id1637,id1638,id1639,id1640,id1641,id1642,id1643,id1644,id1645,id1646,id1647,id1648,id1649,id1650,id1651,id1652,id1653,id1654,id1655,id1656,id1657,id1658,id1659,id1660,id1661,id1662,id1663,id1664,id1665,id1666,id1667,id1668,id1669,id1670,id1671,id1672,id1673,id1674,id1675,id1676,id1677,id1678,id1679,id1680,id1681,id1682,id1683,id1684,id1685");
			return _Title;
		}
	}
}
