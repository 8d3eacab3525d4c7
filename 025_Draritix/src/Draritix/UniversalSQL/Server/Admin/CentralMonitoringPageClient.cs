// 011's AdminCentralMonitoringPage, which UssAdminPages registers, is compiled with the server (the core leaves it
// out): the central monitoring client it reads on a node is this server's DraritixCentralizedMonitoring.
global using DraritixCentralizedMonitoring = Draritix.UniversalSQL.Server.Integration.DraritixCentralizedMonitoring;
