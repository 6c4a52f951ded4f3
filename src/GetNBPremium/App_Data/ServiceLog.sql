-- The service log: one row a hop, with the request and, once it comes, the reply.
CREATE TABLE IF NOT EXISTS ServiceLog (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    RequestUri VARCHAR(2048),
    RequestMessage LONGTEXT,
    ResMessage LONGTEXT
);

DELIMITER //
CREATE OR REPLACE PROCEDURE sp_TPA_InsertServiceLog(IN RequestUri VARCHAR(2048), IN RequestMessage LONGTEXT)
BEGIN
    INSERT INTO ServiceLog (RequestUri, RequestMessage) VALUES (RequestUri, RequestMessage);
    SELECT LAST_INSERT_ID();
END //

CREATE OR REPLACE PROCEDURE SP_UpdateLogs(IN Id INT, IN ResMessage LONGTEXT)
BEGIN
    UPDATE ServiceLog SET ServiceLog.ResMessage = ResMessage WHERE ServiceLog.Id = Id;
END //
DELIMITER ;
